/*
 * Tracks whether the game is in menu, play, pause or death, and on each change switches controller
 * visuals, camera follow, the HUD and the main camera's near clip plane. One instance registers
 * itself in Awake, and Start finds its collaborators before entering Menu.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour 
{
	public static GameStateManager instance;

    [SerializeField] State state;

    CameraFollow camFollow;
    TutorialGvr tutorialGvr;
    SocialManager socialManager;

    public enum State{
		Menu,
        InGame,
        Pause,
        Death
    }

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else {
			// A second copy destroys its whole GameObject, keeping the first as instance.
			Debug.LogWarning ("Only one instance of GameStateManager can exist");
			Destroy (this.gameObject);
		}
	}

	void Start()
	{
        camFollow = FindObjectOfType<CameraFollow>();
		tutorialGvr = FindObjectOfType<TutorialGvr> ();
        socialManager = FindObjectOfType<SocialManager>();

        // Must come after the lookups, since the Menu case disables camFollow.
        SetState(State.Menu);
	}

	public void SetState(State newState)
    {
		switch (newState)
        {
		case State.Menu:
			VRManager.instance.ActivateControllerVisuals (true);
			SetClippingPlanes (true);
			camFollow.enabled = false;

			break;
		// Pause leaves camFollow as InGame set it.
		case State.Pause:

			HUDDisplayer.instance.HudSetActive (false);

			VRManager.instance.ActivateControllerVisuals (true);
			SetClippingPlanes (true);

			break;
		case State.InGame:

			MyMenuHandler.instance.menuState = MyMenuHandler.MenuState.Game;

			camFollow.enabled = true;

			VRManager.instance.ActivateControllerVisuals (false);
			SetClippingPlanes (false);

			HUDDisplayer.instance.HudSetActive (true);

			break;
		case State.Death:

			VRManager.instance.ActivateControllerVisuals (true);
			SetClippingPlanes (true);

			break;
		default:
			break;
		}

		// Recorded after the side effects, so GetState still returns the old state while they run.
		state = newState;
    }

    public State GetState()
    {
        return state;
    }
		
	/// <summary>
	/// Sets the clipping planes.
	/// True: Menu, False: Game
	/// </summary>
	public void SetClippingPlanes(bool state)
	{
		// Menu-like states use a near plane of 0.1 and play uses 1, so during play anything closer
		// than one unit to the camera is clipped.
		if(state)
		{
			Camera.main.nearClipPlane = 0.1f;
		}
		else
		{
			Camera.main.nearClipPlane = 1f;
		}
	}
}
