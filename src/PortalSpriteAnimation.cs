using UnityEngine;

/// <summary>
/// The ending portal's sprite animation; ElementsGenerator sets its size back to 0 for each spline.
/// </summary>
public class PortalSpriteAnimation : MonoBehaviour
{
    public static float portalCurrentSize;
}
