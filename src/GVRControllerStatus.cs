using UnityEngine;
using UnityEngine.UI;

public class GVRControllerStatus : MonoBehaviour {
	
	public Text statusText;
	public GameObject statusCanvas;

	public bool showFps;
	public Text fps;

	private float nextFpsRefresh;

	[ContextMenu("Hide")]
	void Hide() {
		statusText.enabled = false;
	}

	void Start() 
	{
		statusCanvas.SetActive(true);
		// Lets the Android back button close the app.
		Input.backButtonLeavesApp = true;	// BACK button quits app
		fps.enabled = showFps;
	}

	void Update () {
		if (Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
		}

		if (showFps == true) {	// fps refresh
			if (Time.time > nextFpsRefresh) {						
				// This is the instant frame rate from the last frame, refreshed every 0.25 s to
				// keep it readable.
				fps.text = (1.0f / Time.deltaTime).ToString ();
				nextFpsRefresh = Time.time + .25f;
			}
		}

		// Runs every frame. Any state other than Connected sets timeScale to 0, freezing gameplay
		// until the controller reconnects.
		switch(GvrControllerInput.State)
		{
		// If the controller is connected, don't display the status message
		case GvrConnectionState.Connected:
			// Time runs again once connected; a slowed scale (the time-slow powerup) is kept.
			if (Time.timeScale == 0) Time.timeScale = 1;
			statusText.enabled = false;
			break;

		// Use various status messages when actively searching for a controller
		// Update() will take care of changing the status and modes as soon as we're connected to the controller we were paired with in GVR settings.
		case GvrConnectionState.Disconnected:
			statusText.text = "Waiting for controller...";
			statusText.enabled = true;
			Time.timeScale = 0;
			break;
		case GvrConnectionState.Scanning:
			statusText.text = "Scanning for controller...";
			statusText.enabled = true;
			Time.timeScale = 0;
			break;
		case GvrConnectionState.Connecting:
			statusText.text = "Connecting to controller...";
			statusText.enabled = true;
			Time.timeScale = 0;
			break;

		// If the service reports an error, display it and go to the error state.
		case GvrConnectionState.Error:
			statusText.text = "ERROR: " + GvrControllerInput.ErrorDetails;
			statusText.enabled = true;
			Time.timeScale = 0;
			break;

		default:
			// Shouldn't happen.
			statusText.text = "Unknown status.";
			statusText.enabled = true;
			Time.timeScale = 0;
			break;
		}
	}
}
