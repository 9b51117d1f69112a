/*
 * Places a marker above the level end, then each frame scales it with the player's distance and
 * bobs it along its local z axis.
 */
using UnityEngine;

public class DestinationArrow : MonoBehaviour {
	
	Transform arrowVisualGroupTransform;

	// Use this for initialization
	void Start () {
		
		arrowVisualGroupTransform = transform.Find("Arrow_Visual_Group");
		// Render queue 4000 is Unity's overlay range, so the arrow draws after ordinary and
		// transparent geometry.
		arrowVisualGroupTransform.Find("arrow").GetComponent<Renderer>().material.renderQueue = 4000;
		
		transform.position = GameObject.Find("Platform_End").transform.position + new Vector3(0,13,6);
	}
	
	// Update is called once per frame
	void Update () {
		
		//distance
		float distance = (LevelController.playerTransform.position-transform.position).magnitude/100;
		
		// Example: 500 units away gives scale 5, and anything within 100 units stays at scale 1.
		distance = Mathf.Clamp(distance, 1, 1000);
		
		arrowVisualGroupTransform.localScale = new Vector3(distance, distance, distance);
		
		
		distance /= 3;
		
		// Bob height is |sin(3t)|·7·scale/3, so at scale 3 the arrow rises up to 7 units.
		float sinZaxis = Mathf.Abs (Mathf.Sin(Time.time*3))*7*distance;
		
		arrowVisualGroupTransform.localPosition = new Vector3( 0, 0, sinZaxis );
	}
}
