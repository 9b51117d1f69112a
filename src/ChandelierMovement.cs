/*
 * Sways the object with three sine waves of different frequency, giving rotations under one degree
 * per axis.
 */
using UnityEngine;

public class ChandelierMovement : MonoBehaviour
{

    private float zOffset;

	void Start ()
    {
        zOffset = 0.5f;
    }

	void Update ()
    {
        float x = Mathf.Sin(Time.time * 4);
        float y = Mathf.Sin(Time.time * 3);
        float z = Mathf.Sin((Time.time + zOffset) * 3.5f);

        // Scaling by 0.4 limits x and z to ±0.4 degrees and y to ±0.6.
        transform.localEulerAngles = new Vector3(x, y * 1.5f,z) * 0.4f;
	}


}
