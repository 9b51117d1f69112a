/*
 * Spawns a projectile that homes on the player and flies forward at speed units per second. It
 * re-aims at most every 0.1 seconds until it gets within 5 units, then keeps that heading. It
 * removes itself after 2 seconds, when near the player during destroyer or god mode, or on hitting
 * layer 8.
 */
using UnityEngine;

public class TimeWarper : MonoBehaviour {

	//movement handler
	public float speed = 10f;
	Transform playerTransform;
	float timeActive;
	float nextCorrectTrajectory;
	bool disableTrajectoryCorrection;
	bool deathVfxTriggered;
	// Use this for initialization
	void Start () {
		playerTransform = LevelController.playerTransform;
		transform.LookAt (playerTransform.position);
		timeActive = 0f;
		nextCorrectTrajectory = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (LevelController.gamePaused) { return; }

		// The lock never resets, so after this it flies straight.
		if (Vector3.Distance (transform.position, playerTransform.position) < 5f) {
			disableTrajectoryCorrection = true;
		}

		if(Time.time > nextCorrectTrajectory && !disableTrajectoryCorrection){
			transform.LookAt(playerTransform.position);
			nextCorrectTrajectory = Time.time + 0.1f;
		}

		if (Powerups_Controller.destroyerEnabled || Powerups_Controller.godMode) {//if destroyer is activated, check distance and destroy
			// A square magnitude under 50 means a distance under about 7.07 units, wider than the
			// 5-unit lock.
			if ((transform.position - LevelController.playerTransform.position).sqrMagnitude < 50f) {
				Destroy (gameObject);
				Destroy(Instantiate(Shashkas.instance.timeWarperExplosion, transform.position, Quaternion.identity), 2f);
				// This clears the destroyer even when only god mode triggered the check.
				Powerups_Controller.destroyerEnabled = false;
				return;
			}
		}

		transform.Translate(0, 0, speed * Time.deltaTime);

		timeActive += Time.deltaTime;
		// Lifetime counts only unpaused frames, since paused frames return early.
		if (timeActive > 2f) {
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision collision){
		// The flag stops a second explosion and sound from another collision before Destroy takes
		// effect at frame end.
		if (collision.gameObject.layer == 8 && !deathVfxTriggered) {
			Destroy(Instantiate(Shashkas.instance.timeWarperExplosion, transform.position, Quaternion.identity), 2f);
			Sound_Manager_Script.instance.PlaySound(soundsList.balloon_collision, false);
			Destroy(gameObject);
			deathVfxTriggered = true;
		}
	}
}
