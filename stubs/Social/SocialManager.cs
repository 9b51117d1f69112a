// Stand-in for the social sign-in wrapper: an empty component (the game only looks it up).
public class SocialManager : UnityEngine.MonoBehaviour { }
