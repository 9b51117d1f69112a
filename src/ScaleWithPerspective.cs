/*
 * Shrinks this object with its distance from the level camera: its scale is the starting local
 * scale times a factor that falls linearly from 1 at distance 0 to 0.3 at distance 10, clamped to
 * that range. Example: at distance 5 the factor is 1 - 0.07 * 5 = 0.65.
 */
using UnityEngine;

public class ScaleWithPerspective : MonoBehaviour {
    Transform cameraTransform;
    Vector3 initialScale;
	// Use this for initialization
	void Start () {
        cameraTransform = LevelController.cameraTransform;
        initialScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
    {
        float z1 = 0.0f;
        float z2 = 10.0f;
        float val1 = 1;
        float val2 = 0.3f;
        float distance = (transform.position - cameraTransform.position).magnitude;
        float factor = (val1 - val2) / (z1 - z2) * (distance - z1) + val1;
        factor = Mathf.Clamp(factor, val2, val1);
        transform.localScale = initialScale * factor;
    }
}
