/// <summary>
/// CameraFollow compares mainMenu with (int)GameStateManager.State.Menu, so it must stay 0.
/// </summary>
public enum GameStates
{
    mainMenu
}
