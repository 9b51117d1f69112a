using UnityEngine;

public class CircularSaw : MonoBehaviour
{

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // 300 degrees per second, scaled by frame time so speed does not depend on frame rate.
        this.transform.Rotate(0, 0, 300 * Time.deltaTime);
	}
}
