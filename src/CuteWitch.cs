/*
 * Drives the witch through step-numbered sequences for portal creation, attacks and capture, and
 * Update advances each of them once per frame while the game is neither paused nor over.
 * CreatePortal and StartCaptureSequence start the portal and capture runs. Setting the public
 * static attackStatus to 10 starts a chained run of time warpers spawned by a coroutine, and
 * setting it to 100 starts a volley of rings spawned at once. Each sequence sets the static state
 * when it starts and returns it to none when it finishes. Pause changes are passed to the Animator
 * even on frames where the rest of Update is skipped.
 */
using UnityEngine;
using System.Collections;

public class CuteWitch : MonoBehaviour {
	
	public enum State { none, portal, attack, capture }
	public const State WITCH_RUN = State.none;
	/// <summary>
	/// Static, so it keeps its value across a scene reload; Start sets it back to none.
	/// </summary>
	public static State state = State.none;
	
	public Transform timeWarper;
	public Transform ringSpell;
	Animator animationComponent;
	/// <summary>
	/// Step code shared by both attacks: 10 → 20 → 666 → 0 for time warpers, and 100 → 200 → 0 for
	/// rings.
	/// </summary>
	public static int attackStatus;
	float attackDelayTime;
	
	/// <summary>
	/// Portal step code: 10 triggers the animation, 20 waits 1.5 s, 30 flies the particles to the
	/// target, and 0 is idle.
	/// </summary>
	int portalStatus;
	float delayTime;
	public GameObject portalParticles;
	Transform portalParticlesTransform;
	Vector3 portalParticlesStartPosition;
	public Transform endingPortalGroup;
	
	/// <summary>
	/// Capture step code: 10 waits 2 s, 20 sinks the artifact image, and 0 is idle.
	/// </summary>
	int captureStatus = 0;
	public GameObject artifactImage;
	Transform artifactImageTransform;
	Vector3 artifactImageStartPosition;
	public static Vector3 artifactImageEndPosition;
	
	bool localPauseState;
	
	public Transform artifactVfx;
	Transform portalTarget;
	public static bool levelEnd;
	Transform currentSP;
	
	ElementsGenerator elementGenerator;
	
	// Use this for initialization
	void Start () {
		animationComponent = transform.Find("witch_anims").GetComponent<Animator>();
		
		// Static fields keep their values across scene loads, so attackStatus, state and levelEnd
		// are reset here for the new run.
		attackStatus = 0;
		
		localPauseState = false;
		
		attackStatus = 0;
		state = State.none;
		
		levelEnd = false;
		currentSP = GameObject.Find("currentSP").transform;
		elementGenerator = FindObjectOfType<ElementsGenerator>();
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Runs before the pause check so that the Animator is frozen on the same frame the game
		// pauses.
		HandlePauseStateChange();
		
		if(LevelController.gamePaused || LevelController.gameOver)
			return;
		
		PortalCreationSequence();
		AttackSequence();
		CaptureSequence();
		RingAttackSequence();
	}
	
	void OnTriggerEnter(Collider other) {
	
		if(other.CompareTag("ArtifactVFX")) {
			// Touching the artifact effect deactivates the whole witch object, which also stops
			// her Update and her coroutines.
			gameObject.SetActive(false);
		}
		
		if(other.CompareTag("LevelEnd")) {
			levelEnd = true;
		}
	}
	
	/// <summary>
	/// Only starts the portal run. Portal types other than these two leave portalTarget unchanged,
	/// so the previous target is reused.
	/// </summary>
	public void CreatePortal( PlayerController.WitchPortalType witchPortalType ) {
		
		portalStatus = 10;
		state = State.portal;
		
		if(witchPortalType == PlayerController.WitchPortalType.Artifact) {
			portalTarget = artifactVfx;
		}
		
		if(witchPortalType == PlayerController.WitchPortalType.Ending) {
			portalTarget = endingPortalGroup;
		}
	}
	

	
	void PortalCreationSequence() {
		
		if(portalStatus == 10) {
			animationComponent.SetTrigger("createportaltrigger");
			
			delayTime = 0;
			portalStatus = 20;
		}
		
		else if(portalStatus == 20) {
			delayTime += Time.deltaTime;
			// After 1.5 s of the casting animation, the particles spawn at the witch's position,
			// and that position is stored as the start of their flight.
			if(delayTime > 1.5f) {
				Sound_Manager_Script.instance.PlaySound(soundsList.portal_whoosh);
				portalParticlesTransform = Instantiate(portalParticles, transform.position, Quaternion.identity).transform;
				portalParticlesStartPosition = transform.position;
				
				delayTime = 0;
				portalStatus = 30;
			}
		}
		
		else if(portalStatus == 30) {
			delayTime += Time.deltaTime*1.0f;
			// delayTime runs from 0 to 1 over one second, so the particles move in a straight line
			// from start to target; after 0.5 s they are halfway.
			portalParticlesTransform.position = Vector3.Lerp(portalParticlesStartPosition, portalTarget.position, delayTime);
			
			if(delayTime >= 1f) {
				Destroy(portalParticlesTransform.gameObject);
				
				// When the target has a parent, the whole parent group is enabled rather than the
				// target alone.
				if(portalTarget.parent != null) {
					portalTarget.parent.gameObject.SetActive(true);
				} else {
					portalTarget.gameObject.SetActive(true);
				}
				
				Sound_Manager_Script.instance.Add3dSoundToTransform( soundsList.portal_loop, portalTarget );
				
				portalStatus = 0;
				state = State.none;
			}
		}
	}
	
	
	void AttackSequence() {
		if(attackStatus == 10) {
			state = State.attack;
			
			//play animation
			
			
			if(Random.value > 0.8f) {
				if(Random.value > 0.5f) {
					Sound_Manager_Script.instance.PlaySound( soundsList.witchlaugh1);
				} else {
					Sound_Manager_Script.instance.PlaySound( soundsList.witchlaugh2);
				}
				
			}
			
			animationComponent.SetTrigger("timewarpertrigger");
			attackDelayTime = 0;
			attackStatus = 20;
		}
		
		else if(attackStatus == 20) {
			attackDelayTime += Time.deltaTime;
			if(attackDelayTime > 1.5f) {
				
				// No branch matches 666, so this method does nothing while ChainedAttack runs;
				// ChainedAttackCallback returns it to 0.
				attackStatus = 666;
				StartCoroutine(ChainedAttack());

				Sound_Manager_Script.instance.PlaySound( soundsList.spell_cast);
			}
		}
	}
	
	/// <summary>
	/// Shared ending of every ChainedAttack branch; it clears the status so that a new attack can
	/// start.
	/// </summary>
	void ChainedAttackCallback() {
		attackDelayTime = 0;
		attackStatus = 0;
		state = State.none;
	}
	
	
	IEnumerator ChainedAttack() {
		
		
		float diff = GetDifficulty();
		
		// The same random gap of 0 to 1 s is used between every pair of spawns in the chain.
		float delay = Random.value;
		float rnd = Random.Range(0.3f, 1.2f);		
		
		// rnd is drawn between 0.3 and 1.2 and capped by the current element's difficulty, so
		// difficulty sets the longest possible chain. With difficulty 0.6, a roll of 0.9 becomes
		// 0.6 and yields three warpers. A single warper is possible only when difficulty is below
		// 0.25.
		rnd = Mathf.Clamp(rnd, 0, diff);

		
		// Rotates the witch's up vector by a whole-degree angle around her forward axis and scales
		// it to the level's maximum distance from centre, giving a point on a ring around her.
		Vector3 randDir = Quaternion.AngleAxis(Random.Range(0,360), transform.forward) * transform.up;
		randDir *= LevelController.maxDistanceFromCenter;
		
		if(rnd < 0.25) {
			// The lone warper is also pushed 2 units opposite to the witch's forward direction.
			randDir += (-transform.forward*2);
			
			// one
			Instantiate(timeWarper, transform.position + randDir, Quaternion.identity);
			ChainedAttackCallback();
		}
		
		else if(rnd < 0.5) {
			
			// two
			Instantiate(timeWarper, transform.position + randDir, Quaternion.identity);
			// Waits out the gap on a nested coroutine before spawning the opposite warper.
			yield return StartCoroutine(TimeIndependentWaitForSeconds(delay));
			
			Instantiate(timeWarper, transform.position - randDir, Quaternion.identity);
			
			ChainedAttackCallback();
		}
		
		else if(rnd < 0.75) {
			
			// three
			Instantiate(timeWarper, transform.position + randDir, Quaternion.identity);
			yield return StartCoroutine(TimeIndependentWaitForSeconds(delay));
			
			Instantiate(timeWarper, transform.position - randDir, Quaternion.identity);
			yield return StartCoroutine(TimeIndependentWaitForSeconds(delay));
			
			Instantiate(timeWarper, transform.position + (Vector3)MyMath.PerpendicularClockwise(randDir), Quaternion.identity);
			
			ChainedAttackCallback();
		}
		
		else {
			
			//four
			Instantiate(timeWarper, transform.position + randDir, Quaternion.identity);
			yield return StartCoroutine(TimeIndependentWaitForSeconds(delay));
			
			Instantiate(timeWarper, transform.position - randDir, Quaternion.identity);
			yield return StartCoroutine(TimeIndependentWaitForSeconds(delay));
			
			Instantiate(timeWarper, transform.position + (Vector3)MyMath.PerpendicularClockwise(randDir), Quaternion.identity);
			yield return StartCoroutine(TimeIndependentWaitForSeconds(delay));
			
			Instantiate(timeWarper, transform.position - (Vector3)MyMath.PerpendicularClockwise(randDir), Quaternion.identity);
			
			ChainedAttackCallback();
		}
	}
	
	void RingAttackSequence() {
		if(attackStatus == 100) {
			state = State.attack;
			
			//play animation
			
			
			if(Random.value > 0.5f) {
				if(Random.value > 0.5f) {
					Sound_Manager_Script.instance.PlaySound( soundsList.witchlaugh1 );
				} else {
					Sound_Manager_Script.instance.PlaySound( soundsList.witchlaugh2 );
				}
				
			}
			
			animationComponent.SetTrigger("timewarpertrigger");
			attackDelayTime = 0;
			attackStatus = 200;
		}
		
		else if(attackStatus == 200) {
			attackDelayTime += Time.deltaTime;
			
			if(attackDelayTime > 1.5f) {
				
					// All rings of a volley spawn in the same frame, and rnd splits evenly into
					// one, two, three or four rings.
					float rnd = Random.value;
					
					// Builds the ring direction from the currentSP object's orientation, not the
					// witch's.
					Vector3 randDir = Quaternion.AngleAxis(Random.Range(0,360), currentSP.forward) * currentSP.up;
					randDir *= LevelController.maxDistanceFromCenter;
					
					if( rnd < 0.25 ) {
						Instantiate(ringSpell, transform.position + randDir, Quaternion.identity);
					}
					
					else if( rnd < 0.5 ) {
						Instantiate(ringSpell, transform.position + randDir, Quaternion.identity);
						Instantiate(ringSpell, transform.position - randDir, Quaternion.identity);
					}
					
					else if( rnd < 0.75 ) {
						Instantiate(ringSpell, transform.position + randDir, Quaternion.identity);
						Instantiate(ringSpell, transform.position - randDir, Quaternion.identity);
						Instantiate(ringSpell, transform.position + (Vector3)MyMath.PerpendicularClockwise(randDir), Quaternion.identity);
					}
					
					else {
						Instantiate(ringSpell, transform.position + randDir, Quaternion.identity);
						Instantiate(ringSpell, transform.position - randDir, Quaternion.identity);
						Instantiate(ringSpell, transform.position + (Vector3)MyMath.PerpendicularClockwise(randDir), Quaternion.identity);
						Instantiate(ringSpell, transform.position - (Vector3)MyMath.PerpendicularClockwise(randDir), Quaternion.identity);
					}
				
				
				Sound_Manager_Script.instance.PlaySound( soundsList.spell_cast );
				
				attackDelayTime = 0;
				attackStatus = 0;
				state = State.none;
			}
		}
	}
	
	/// <summary>
	/// Starts the capture run; the stumble animation plays during the 2 s wait of step 10.
	/// </summary>
	public void StartCaptureSequence() {
		animationComponent.SetTrigger("stumbletrigger");
		
		delayTime = 0;
		captureStatus = 10;
		
		state = State.capture;
	}
	
	void CaptureSequence() {
		if(captureStatus == 10) {
			// Dividing by timeScale counts unscaled time, so slow motion does not lengthen the 2 s
			// wait.
			delayTime += Time.deltaTime/Time.timeScale;
			
			if(delayTime > 2f) {
				// The image spawns 1 unit ahead of and 0.3 below the witch in her local space, and
				// its end point is 10 units lower in world space.
				artifactImageTransform = Instantiate( artifactImage, transform.position + transform.TransformDirection(new Vector3(0,-0.3f,1)), Quaternion.identity).transform;
				artifactImageStartPosition = artifactImageTransform.position;
				artifactImageEndPosition = artifactImageStartPosition + new Vector3(0,-10,0);
				
				// Passes the capture on to PlayerController through its static status.
				PlayerController.witchCaptureStatus = 40;
				delayTime = 0;
				captureStatus = 20;
			}
		}
		
		else if(captureStatus == 20) {
			// Unity's bool test on a Transform is false once its object is destroyed, so the run
			// ends only when the image is gone. Until then the image keeps sinking and turns to
			// face the camera.
			if(artifactImageTransform) {
				artifactImageTransform.position = Vector3.Lerp(artifactImageStartPosition, artifactImageEndPosition, delayTime);
				artifactImageTransform.LookAt(LevelController.cameraTransform);
			} else {
				delayTime = 0;
				captureStatus = 0;
				
				state = State.none;
			}
			
			// Added after the Lerp, so the first frame shows the start position. At 0.6 per
			// unscaled second the sink takes about 1.67 s, after which Lerp holds the end
			// position.
			delayTime += (Time.deltaTime*0.6f/Time.timeScale);
		}
	}
	
	void HandlePauseStateChange() {
		
		// Acts only when the pause state changes, not on every frame.
		if(localPauseState != LevelController.gamePaused) {
			if(animationComponent == null) {
				print("Animation Component: " + animationComponent);
				// If no Animator was found under witch_anims, falls back to one on this object.
				animationComponent = GetComponent<Animator>();
			}
			
			if(LevelController.gamePaused == false) {
				animationComponent.StopPlayback();
			} else {
				// Putting the Animator into playback mode stops it advancing while paused;
				// StopPlayback returns it to normal updating on resume.
				animationComponent.StartPlayback();
			}
		}
		
		localPauseState = LevelController.gamePaused;
	}

	float GetDifficulty()
	{
		// Finds the current element's difficulty by using the enum's integer value as the index.
		return elementGenerator.elementProperties[ (int)elementGenerator.currentElementType ].difficulty;
	}
	
	#region Secondary functions
	
	/// <summary>
	/// Adds Time.deltaTime only on unpaused frames and yields one frame at a time, so a pause
	/// lengthens the wait by its own duration.
	/// </summary>
	IEnumerator TimeIndependentWaitForSeconds( float duration ) {
		float timeElapsed = 0;
		
		while( timeElapsed < duration ) {
			if( LevelController.gamePaused == false )
				timeElapsed += Time.deltaTime;
			yield return null;
		}
	}
	
	#endregion
}
