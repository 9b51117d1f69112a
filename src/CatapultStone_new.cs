/*
 * Flies one catapult stone: Init detaches it, aims it at where the player will be after
 * standardTimeToHit, gives it the velocity to arrive then, and arms goingState at 10. Update
 * re-aims during the early part of the flight, raises the visible mesh on an arc and refreshes the
 * HUD arrow and tint through SetHUDIndicator. A collision, HitThePlayer, or moving away after the
 * closest pass sets 20, where the explosion spawns and the stone and its HUD arrow are destroyed.
 */
using UnityEngine;

public class CatapultStone_new : MonoBehaviour {

	private Transform myTransform;
	private Transform visualStone;
	private Camera myCamera;
	private Transform myPointer;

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

			// At timeScale 1, homing stops once homingFactor of the flight time has passed;
			// at timeScale 0 it never homes.
			float minTimeToAdjustRatio = Mathf.Lerp(1,1 - homingFactor, LevelController.timeScale);

			if(timeRemainingToHit / startingTimeRemainingToHit > minTimeToAdjustRatio){
				fireToPosition = LevelController.playerTransform.position + LevelController.playerTransform.GetComponent<Rigidbody>().velocity * timeRemainingToHit;
				// Only the direction changes; the speed set in Init is kept.
				GetComponent<Rigidbody>().velocity = (fireToPosition - GetComponent<Rigidbody>().transform.position).normalized * GetComponent<Rigidbody>().velocity.magnitude;
			}
			
			//Visual part
			float distanceToPlayer = (LevelController.playerTransform.position - GetComponent<Rigidbody>().transform.position).magnitude;
			// Arc: 0 at the launch distance, 30 units at half of it (sin(π/2) = 1), and 0 at the
			// player.
			float height = Mathf.Sin(Mathf.PI - distanceToPlayer * Mathf.PI / distanceToCheckForVisual) * 30;
			// Reset so the offset does not accumulate across frames.
			visualStone.localPosition = new Vector3(0,0,0);
			visualStone.Translate(0,height,0);
			visualStone.Rotate(new Vector3( -350f * Time.deltaTime,0,0));
			
			timeRemainingToHit -= Time.deltaTime;
			SetHUDIndicator();
			
			// Closest approach so far; 80 units past it the stone counts as having passed, e.g.
			// closest 5, now 86.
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

			if(myPointer){
				// The arrow group was reparented to the HUD, so it is destroyed explicitly.
				myPointer.localPosition = new Vector3(10000,10000,10000);
				Destroy(myPointer.parent.gameObject);
			}
			Destroy(gameObject);
			goingState = 30;
		}
	}

	void SetHUDIndicator(){
		
		Vector3 estimatedAntiAtPosition = LevelController.playerTransform.position + LevelController.playerTransform.GetComponent<Rigidbody>().velocity * timeRemainingToHit;
		// Red when aim and predicted player position coincide, full green at 15 units apart; Lerp
		// clamps, so 3 units gives 0.2.
		float ratio = (fireToPosition - estimatedAntiAtPosition).magnitude/15;
		
		myPointer.GetComponent<Renderer>().material.color = Color.Lerp(new Color(1,0,0),new Color(0,1,0), ratio);
		visualStone.GetComponent<Renderer>().material.color = Color.Lerp(new Color(1,0,0), myStartingColor, ratio);

		Vector3 temp = myCamera.WorldToViewportPoint(visualStone.position);
		temp = new Vector3(temp.x * 2 - 1, temp.y * 2 - 1, temp.z);
		
		// The arrow is parked far away when the stone projects inside the central ±0.75 box.
		if(Mathf.Abs(temp.x) < 0.75f && Mathf.Abs(temp.y) < 0.75f){
			myPointer.localPosition = new Vector3(10000,10000,10000);
			return;
		}
		
		
		// Points the arrow toward whichever edge the larger offset faces.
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
		print(temp.x);
		// x is clamped, then scaled by half the aspect ratio (0.889 at 16:9) and shifted 0.15
		// left; y is only clamped.
		temp = new Vector3 ( Mathf.Clamp(temp.x, -1,1) * aspectRatio * 0.5f - 0.15f, Mathf.Clamp(temp.y, -1,1),temp.z);

		myPointer.localPosition = new Vector3(temp.x,temp.y,0);
		
		// Pulses between 0.15 and 0.35, repeating every π/20 ≈ 0.16 s.
		float scale = 0.15f + Mathf.Abs(Mathf.Sin(Time.time*20)) * 0.2f;
		myPointer.localScale = new Vector3(scale,scale,1);
		
	}

	/// <summary>
	/// Must follow Start, which assigns myTransform and visualStone.
	/// </summary>
	public void Init(float standardTimeToHit, Transform parentCatapult, float parentHomingFactor){

		// Detaching keeps the stone from following the catapult's rotating joint once launched.
		myTransform.parent = null;
		// Aimed where the player will be after this flight's time.
		fireToPosition = LevelController.playerTransform.position + LevelController.playerTransform.GetComponent<Rigidbody>().velocity * standardTimeToHit;
		// Straight-line speed to cover the gap in standardTimeToHit, e.g. 460 units over 2.3 s
		// gives 200 units/s.
		GetComponent<Rigidbody>().velocity = (fireToPosition - myTransform.position)/standardTimeToHit;
		// The arc spans the distance to the player at launch.
		distanceToCheckForVisual = (LevelController.playerTransform.position - myTransform.position).magnitude;

		timeRemainingToHit = standardTimeToHit;
		startingTimeRemainingToHit = standardTimeToHit;

		homingFactor = parentHomingFactor;

		myPointer = myTransform.Find("Catapult_Arrow_Group/catapult_arrow").transform;
		// The arrow group moves under the HUD and is reset to its origin with a fixed scale.
		myPointer.parent.parent = GameObject.Find("NonUIHUDGroup/ExtraHUDItems").transform;
		myPointer.localPosition = new Vector3(10000,10000,10000);
		
		myPointer.parent.localPosition = new Vector3(0,0,0);
		myPointer.parent.localEulerAngles = new Vector3(0,0,0);
		myPointer.parent.localScale = new Vector3(0.9f,0.94f,1);
		
		goingState = 10;

	}

	public void HitThePlayer(){
		goingState = 20;
	}
	
	void OnCollisionEnter(Collision collision){
		// Layer 8 collisions are ignored.
		if(collision.gameObject.layer != 8){
			goingState = 20;
		}
	}
}
