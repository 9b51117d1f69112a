// Stand-ins for the Google VR controller SDK: the controller's state is set by the host from its input.
using UnityEngine;

public enum GvrConnectionState { Error, Disconnected, Scanning, Connecting, Connected }

/// <summary>
/// Settable here and changed only by the host; in the Google VR SDK these are read-only and come
/// from the controller.
/// </summary>
public static class GvrControllerInput {
    public static GvrConnectionState State { get; set; } = GvrConnectionState.Connected;
    public static string ErrorDetails { get; set; } = "";
    public static Quaternion Orientation { get; set; } = Quaternion.identity;
    public static bool ClickButton { get; set; }
    public static bool ClickButtonDown { get; set; }
    public static bool ClickButtonUp { get; set; }
    public static bool AppButton { get; set; }
    public static bool AppButtonDown { get; set; }
    public static bool AppButtonUp { get; set; }
    public static bool IsTouching { get; set; }
    public static Vector2 TouchPos { get; set; }
}

public class GvrTrackedController : MonoBehaviour {
    public bool IsControllerVisualEnabled { get; set; } = true;
    public bool IsLaserVisualEnabled { get; set; } = true;
}
