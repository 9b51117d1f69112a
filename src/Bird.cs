/*
 * Flies the object along the line through startingPoint and finalPoint, then destroys it once
 * lerpValue passes 1.5, or earlier on a layer-8 hit or near the player while a protective powerup
 * is active; its animator follows the global pause flag.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
	[HideInInspector]
	public  Vector3 startingPoint;
	[HideInInspector]
	public  Vector3 finalPoint;
	public  float speed=5f;
	float lerpValue;
	
	Animator animator;
	bool localPauseState;
	bool deathTriggered;
	
	
	void Start () {
		Sound_Manager_Script.instance.Add3dSoundToTransform(soundsList.bat_flying,transform);
		
		// startingPoint is recomputed at parameter -2, so Update's path begins from this shifted
		// point rather than the assigned one.
		startingPoint = MyMath.openVector3Lerp(startingPoint,finalPoint,-2f);
		transform.position = startingPoint;
		transform.LookAt(finalPoint);		
		transform.Find("bird").GetComponent<Animator>().speed=0.4f;
		
		animator=GetComponentInChildren<Animator>();
	}
	

	void Update () {
		HandlePauseStateChange();
		
		if(LevelController.gamePaused)
			return;
		
		if((Powerups_Controller.destroyerEnabled||Powerups_Controller.godMode) &&
		   (transform.position-LevelController.playerTransform.position).magnitude<2f)
		{
			Destroy(Instantiate(Shashkas.instance.birdExplosionDestroyer,transform.position,Quaternion.identity),5f);
			Sound_Manager_Script.instance.PlaySound(soundsList.bat_collision,false);
			Destroy(gameObject);
			// One destroyer kill clears the destroyer powerup; godMode stays on.
			Powerups_Controller.destroyerEnabled=false;
			return;
		}
		
		transform.position = MyMath.openVector3Lerp(startingPoint,finalPoint,lerpValue);
		
		// With speed 5, lerpValue passes 1.5 after about 0.3 seconds.
		lerpValue+=Time.deltaTime*speed;
		if(lerpValue>1.5f)
			Destroy(gameObject);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer==8 && !deathTriggered)
		{
			Destroy(Instantiate(Shashkas.instance.birdExplosion,transform.position,Quaternion.identity),5f);
			Sound_Manager_Script.instance.PlaySound(soundsList.bat_collision,false);
			Destroy(gameObject);
			// Stops a second layer-8 collision before Destroy takes effect from running this
			// again.
			deathTriggered=true;
		}
	}
	
	void HandlePauseStateChange()
	{
		// Acts only when the flag changes: pausing puts the animator into playback mode, unpausing
		// returns it to normal playing.
		if(localPauseState!=LevelController.gamePaused)
		{
			if(!LevelController.gamePaused)
				animator.StopPlayback();
			else
				animator.StartPlayback();
		}
		localPauseState=LevelController.gamePaused;
	}
}
