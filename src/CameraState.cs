/// <summary>
/// A fresh CameraFollow starts in FollowMainCharacter; Flying, set on revive, is the same state.
/// </summary>
public enum CameraState
{
    FollowMainCharacter,
    SmoothFollow,
    Lookat,
    Recenter,
    Flying = FollowMainCharacter
}
