/*
 * Each frame keeps a reflection camera 4 units below the player and a projector 4 units above and
 * 20 ahead along the player's heading.
 */
using UnityEngine;

public class RiverReflection : MonoBehaviour
{
	Transform cameraTransform;
	Transform projectorTransform;
	Transform playerTransform;
	Transform playerForward;
	
	void Start ()
	{
		cameraTransform = transform.Find("CameraReflection");
		projectorTransform = transform.Find("ProjectorReflection");
		playerForward = transform.Find("PlayerForward");
		
		playerTransform = GameObject.Find("StaticGOs/Player").transform;
	}
	
	void Update ()
	{
		// Copying only the yaw keeps PlayerForward level, so the projector's offset ignores the
		// player's pitch and roll.
		playerForward.localEulerAngles = new Vector3(0f, playerTransform.localEulerAngles.y, 0f);
		cameraTransform.position = playerTransform.position + new Vector3(0, -4f, 0f);
		
		projectorTransform.position = playerTransform.position + new Vector3(0f, 4f, 0f) + (playerForward.forward * 20f);
	}
}
