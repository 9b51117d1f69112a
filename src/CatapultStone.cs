/*
 * Flies one thrown stone through goingState: Init arms it at 10, and a collision, HitThePlayer or
 * passing the player moves it to 20, where it explodes and destroys itself. While flying, Update
 * may steer the rigidbody toward the player's predicted position, lifts the visible child mesh on
 * an arc, and calls SetHUDIndicator to tint the stone and place an edge-of-screen arrow on the
 * HUD.
 */
using UnityEngine;

public class CatapultStone : MonoBehaviour {			//To be attached directly on the stone mesh

	private Transform myTransform;
	private Transform visualStone;
	private Camera myCamera;
	private Transform myPointer;

	/// <summary>
	/// 0 until Init, 10 while flying, 20 requests the explosion, 30 once it has been spawned.
	/// </summary>
	private int goingState;

	private float timeRemainingToHit = 2.3f;
	private float startingTimeRemainingToHit = 2.3f;
	private float lastMinimumDistance = 100000;			//Initialized to a random large value

	private float distanceToCheckForVisual;

	private Vector3 fireToPosition;

	[HideInInspector]public float homingFactor = 0.5f;

	private bool wooshSoundDone;
	public GameObject explosionParticles;

	Color myStartingColor;
	
	
	void Start () {
		myCamera = GameObject.Find("Camera").GetComponent<Camera>();
		myTransform = transform;
		visualStone = myTransform.Find("catapult_stone");
		myStartingColor = visualStone.GetComponent<Renderer>().material.color;
	}
	
	
	void Update () {
		if(LevelController.gamePaused || LevelController.gameOver){
			return;
		}
		
		if(goingState == 10){

			// At timeScale 1, homing stops once homingFactor of the flight time has passed
			// (0.5 gives the second half); at timeScale 0 it never homes.
			float minTimeToAdjustRatio = Mathf.Lerp(1,1 - homingFactor, LevelController.timeScale);

			// Redirects the velocity at the player's extrapolated position but keeps its
			// magnitude, so homing turns the stone without speeding it up.
			if(timeRemainingToHit / startingTimeRemainingToHit > minTimeToAdjustRatio){
				fireToPosition = LevelController.playerTransform.position + LevelController.playerTransform.GetComponent<Rigidbody>().velocity * timeRemainingToHit;
				GetComponent<Rigidbody>().velocity = (fireToPosition - GetComponent<Rigidbody>().transform.position).normalized * GetComponent<Rigidbody>().velocity.magnitude;
			}
			
			//Visual part
			float distanceToPlayer = (LevelController.playerTransform.position - GetComponent<Rigidbody>().transform.position).magnitude;
			// Arc over a flight of length distanceToCheckForVisual: the sine is 0 at that
			// distance, sin(π/2) = 1 (4 units up) halfway, and 0 again at the player.
			float height = Mathf.Sin(Mathf.PI - distanceToPlayer * Mathf.PI / distanceToCheckForVisual) * 4;
			// Reset first so the height is not added onto last frame's offset.
			visualStone.localPosition = new Vector3(0,0,0);
			visualStone.Translate(0,height,0);
			visualStone.Rotate(new Vector3( -350f * Time.deltaTime,0,0));
			
			timeRemainingToHit -= Time.deltaTime;
			SetHUDIndicator();
			
			// Tracks the closest approach; once the stone is 80 units farther than that it has
			// passed the player and explodes, e.g. closest 10, now 91.
			if(distanceToPlayer < lastMinimumDistance){
				lastMinimumDistance = distanceToPlayer;
			}
			
			if(!wooshSoundDone&&distanceToPlayer < 120){

				GetComponent<AudioSource>().Play();
				wooshSoundDone = true;
			}			
			
			if(distanceToPlayer - lastMinimumDistance > 80){
				goingState = 20;
			}
		}else if(goingState == 20){
			GameObject explosionGO = Instantiate(explosionParticles, visualStone.position, Quaternion.identity);
			Destroy(explosionGO,5);

			// The pointer was moved under the HUD in Init, so it is hidden and its group destroyed
			// here rather than with the stone.
			if(myPointer){
				myPointer.localPosition = new Vector3(10000,10000,10000);
				Destroy(myPointer.parent.gameObject);
			}
			Destroy(gameObject);
			goingState = 30;
		}
	}

	void SetHUDIndicator(){
		
		Vector3 estimatedAntiAtPosition = LevelController.playerTransform.position + LevelController.playerTransform.GetComponent<Rigidbody>().velocity * timeRemainingToHit;
		// 0 when the aim point matches the player's predicted position (red), 1 or more at 15
		// units apart (green, or the stone's own colour); Color.Lerp clamps, so 7.5 units gives
		// the midpoint.
		float ratio = (fireToPosition - estimatedAntiAtPosition).magnitude/15;
		
		myPointer.GetComponent<Renderer>().material.color = Color.Lerp(new Color(1,0,0),new Color(0,1,0), ratio);
		visualStone.GetComponent<Renderer>().material.color = Color.Lerp(new Color(1,0,0), myStartingColor, ratio);

		Vector3 temp = myCamera.WorldToViewportPoint(visualStone.position);
		temp = new Vector3(temp.x * 2 - 1, temp.y * 2 - 1, temp.z);
		
		// When the stone projects inside the central ±0.75 box on both axes, the arrow is parked
		// far outside the HUD instead of shown.
		if(Mathf.Abs(temp.x) < 0.75f && Mathf.Abs(temp.y) < 0.75f){
			myPointer.localPosition = new Vector3(10000,10000,10000);
			return;
		}
		
		
		if(Mathf.Abs(temp.x) > Mathf.Abs(temp.y)){
			//Horizontal
			if(temp.x > 0){
				myPointer.localEulerAngles = new Vector3(0,0,180);
			}else{
				myPointer.localEulerAngles = new Vector3(0,0,0);
			}
		}else{
			if(temp.y > 0){
				myPointer.localEulerAngles = new Vector3(0,0,-90);
			}else{
				myPointer.localEulerAngles = new Vector3(0,0,90);
			}
		}
		
		float aspectRatio = Screen.width * 1.0f / Screen.height;
		// x is clamped, scaled by half the aspect ratio (0.889 at 16:9) and shifted 0.15 left; y
		// is only clamped.
		temp = new Vector3 ( Mathf.Clamp(temp.x, -1,1) * aspectRatio * 0.5f - 0.15f, Mathf.Clamp(temp.y, -1,1),temp.z);
		
		myPointer.localPosition = new Vector3(temp.x,temp.y,0);
		
		// Pulses between 0.15 and 0.35, repeating every π/20 ≈ 0.16 s.
		float scale = 0.15f + Mathf.Abs(Mathf.Sin(Time.time*20)) * 0.2f;
		
		myPointer.localScale = new Vector3(scale,scale,1);
	}
	
	/// <summary>
	/// Must follow Start, which assigns myTransform; totalDistance sets the arc length used for the
	/// height.
	/// </summary>
	public void Init(float standardTimeToHit, float totalDistance, Transform parentCatapult, Vector3 fireToPos, float parentHomingFactor){
		
		distanceToCheckForVisual = totalDistance;
		
		timeRemainingToHit = standardTimeToHit;
		startingTimeRemainingToHit = standardTimeToHit;

		fireToPosition = fireToPos;
		homingFactor = parentHomingFactor;

		myPointer = myTransform.Find("Catapult_Arrow_Group/catapult_arrow").transform;
		// Puts the arrow's group in the HUD's local space so it no longer follows the stone.
		myPointer.parent.parent = GameObject.Find("NonUIHUDGroup/ExtraHUDItems").transform;
		myPointer.localPosition = new Vector3(10000,10000,10000);
		
		myPointer.parent.localPosition = new Vector3(0,0,0);
		myPointer.parent.localEulerAngles = new Vector3(0,0,0);
		myPointer.parent.localScale = new Vector3(0.9f,0.94f,1);
		
		ParticleSystem.EmissionModule emission = myTransform.Find("catapult_stone/catapult_particles").GetComponent<ParticleSystem>().emission;
		emission.enabled = true;
		goingState = 10;

	}

	public void HitThePlayer(){
		goingState = 20;
	}
	
	void OnCollisionEnter(Collision collision){
		// Any collider outside layer 8 ends the flight.
		if(collision.gameObject.layer != 8){
			goingState = 20;
		}
	}
}
