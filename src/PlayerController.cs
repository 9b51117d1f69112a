/*
 * Moves the player along a spline of points on every physics step, and runs its death, revive and
 * witch-capture states. FixedUpdate advances a 0 to 1 progress value, splineLerp, along the path.
 * It places a rig of named transforms at that point, offsets the rig's child by steering input and
 * moves the Rigidbody onto that child. A witch rides the same spline a fixed distance ahead and is
 * asked once per path to create a portal. Death runs through the static deathStatus codes:
 * MakeHimDead sets 100, FixedUpdate answers with DeathStart and holds at 110, and ContinueGame
 * blends the ragdoll back and revives. SetSplinePoints has to run before the flying steps, since
 * they read splinePoints and pathLength.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Static fields keep their values across scene reloads, so Start resets the ones FixedUpdate gates
/// on.
/// </summary>
public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Filled with the tag of the layer 11 object whose collision called MakeHimDead.
	/// </summary>
	[HideInInspector]
	public string diedBy = null;

	Transform myTransform;
	Animator animationComponent;
	Input_Script inputScriptRef;
	/// <summary>
	/// Death state codes: 0 is alive, 100 is set by MakeHimDead, 110 holds after DeathStart, and
	/// 200 and 210 are the time-warp pair; ContinueGame branches on 110 or 210.
	/// </summary>
	public static int deathStatus = 0;
	/// <summary>
	/// 0 means no capture; 10 through 50 are the capture steps in WitchCaptureSequence and 100 ends
	/// it. Any nonzero value zeroes the steering input.
	/// </summary>
	public static int witchCaptureStatus = 0;
    public static float witchSplineLerp = 0.03f;
	float witchDelayTime = 0f;
	float visualRoll = 0f;

	/// <summary>
	/// Ending is given Portal's value, so both are 0 and compare equal; Artifact is 1.
	/// </summary>
	public enum WitchPortalType
	{
		Portal,
		Ending = Portal,
		Artifact
	}

	public PhysicMaterial ragdollPhysicsMaterial;

    /// <summary>
    /// Shared by all instances; SetSplinePoints replaces both, and each is used as a divisor or
    /// sample source every step.
    /// </summary>
    public static Vector3[] splinePoints;
    public static float pathLength;
	/// <summary>
	/// Progress along the current path, from 0 at its start; FixedUpdate wraps it to 0 on reaching
	/// 1.
	/// </summary>
	public float splineLerp = 0f;

	Vector3 wantedCenterPosition;

	/// <summary>
	/// Extra progress added to splineLerp while capturing, so the rig slides up toward the witch
	/// and back.
	/// </summary>
	float captureSeqSplineLerp = 0f;
	float captureSeqSplineLerpDiff = 0.03f;

	[HideInInspector]
	public WitchPortalType witchPortalType;

	/// <summary>
	/// Base local offset of the steered child; it only changes during a capture.
	/// </summary>
	Vector3 childStartPosition = Vector3.zero;

	/// <summary>
	/// The witch's lead as a fraction of the path, e.g. witchDistance 12.5 on a 500-unit path gives
	/// 0.025.
	/// </summary>
	float witchAdditionalLerp = 0.03f;
	public float witchDistance = 12.5f;

	Rigidbody rb;
	bool recenterOnSpline = false;

	public static float dailyBonusAdditionalSpeed = 0f;
	public static bool portalCreated = false;
    float riverParticlesTime = 0f;
	public ParticleSystem trailVfx;
	public static bool flyingStarted = false;
	/// <summary>
	/// Fraction of the path past which the witch creates its portal; set in SetSplinePoints.
	/// </summary>
	public float witchPortalCreationLerpValue = 0.95f;

	public GameObject poofPrefab;

	public float sensitivity;
	public float turningSpeed = 5f;
	
	/// <summary>
	/// Pitch clamp range in degrees: FixedUpdate keeps the player's x angle between upAngleLimit
	/// and diveDownAngleLimit.
	/// </summary>
	public float diveDownAngleLimit = 50f;
	public float upAngleLimit = -5f;
	
	public float rollSpeed = 3f;
	public float rollMaxLimit = 40f;
	/// <summary>
	/// Multiplied by horizontal input, so full right input aims the visual roll at -40 degrees.
	/// </summary>
	float currentRoll = -40f;
	
	PlayerCharacter selectedCharacter;
	Transform ragdollJetpack;
	CameraFollow camFollow;
    /// <summary>
    /// Invoked at the end of Revive when something has subscribed.
    /// </summary>
    public static System.Action onRevive;

	Transform visualTransform;
	ElementsGenerator elementGenerator;

	/*Ragdoll*/
	Transform[] allJoints;
	/// <summary>
	/// Pose captured by SaveRagdoll just before physics takes over; RagdollToAnim blends back to
	/// it.
	/// </summary>
	Quaternion[] allJointRotations;
	Quaternion[] allJointCurrentRotations;
	Vector3 rootPosition;
	Vector3 rootCurrentPosition;
	Vector3 jetpackPosition;
	Quaternion jetpackRotation;
	/// <summary>
	/// Set while RagdollForceOnDeath runs, so a second death in that window does not start another
	/// push.
	/// </summary>
	bool isRagdollUnderForce = false;

	/// <summary>
	/// When true, OnCollisionEnter returns at once and collisions cannot kill.
	/// </summary>
	public bool disableCollider = false;

	
	/// <summary>
	/// Forward speed in path units per second; the mouse wheel changes it, clamped to 0..80.
	/// </summary>
	public float splineSpeed;
	/// <summary>
	/// Holds the previous step's splineSpeed, so a speed change takes effect one physics step
	/// later.
	/// </summary>
	float splineSpeedFactor = 5f;
	CuteWitch witch;

	/// <summary>
	/// Rig found by name in Start: currentSP sits on the spline, child is the steered body
	/// position, wantedChild and offset are derived from it.
	/// </summary>
	Transform currentSP;
	Transform currentSPChild;
	Transform currentSPWantedChild;
	Transform currentSPOffset;

	PatchMaker patchMaker;
	LevelManager levelManager;
	LevelController levelController;

	SphereCollider sphereCollider;

	/// <summary>
	/// GameObject.Find returns null for a missing name, so each currentSP lookup throws if that
	/// object is absent.
	/// </summary>
	void Start()
	{
		levelController = FindObjectOfType <LevelController>();

		patchMaker = FindObjectOfType <PatchMaker>();
		
		currentSP = GameObject.Find ("currentSP").transform;
		currentSPChild = GameObject.Find ("currentSP/child").transform;
		currentSPWantedChild = GameObject.Find ("currentSP/wantedChild").transform;
		currentSPOffset = GameObject.Find ("currentSP/offset").transform;

		flyingStarted = false;
		
		deathStatus = 0;
		myTransform = this.transform;
		inputScriptRef = this.GetComponent <Input_Script> ();

		witch = FindObjectOfType <CuteWitch> ();
		witchSplineLerp = 0.03f;
		
		dailyBonusAdditionalSpeed = 0f;
		
		camFollow = FindObjectOfType <CameraFollow> ().gameObject.GetComponent <CameraFollow> ();
		
		// Has to run before visual setup, as it fills selectedCharacter and animationComponent,
		// which most other methods use.
		SetCurrentSelectedCharacter ();
		AddTagRecursively (transform, "Player");
		
		visualTransform = myTransform.Find ("visual");
		
		elementGenerator = FindObjectOfType <ElementsGenerator> ();
		
		levelManager = FindObjectOfType <LevelManager> ();
		
		sphereCollider = GetComponent <SphereCollider > ();
		sphereCollider.enabled = true;
		rb = GetComponent <Rigidbody > ();
		rb.useGravity = false;
	}
	
	public void ResetLerp()
	{
		splineLerp = 0f;
	}
	
	/// <summary>
	/// Copies the character chosen in LevelController and sets a trail time of 0 so the hand trails
	/// draw nothing. Jetpack emission stays off until PlayButton, and the ragdoll bodies become
	/// kinematic triggers with the animator on. Tags are set again so a newly swapped character's
	/// children are tagged Player.
	/// </summary>
	public void SetCurrentSelectedCharacter()
	{
		int i = 0;

		selectedCharacter = LevelController.selectedCharacter;

		animationComponent = selectedCharacter.animator;

		for (i = 0; i < selectedCharacter.handTrailRenderers.Length; i++) 
		{
			selectedCharacter.handTrailRenderers [i].time = 0f;
		}

		if (selectedCharacter.jetPackParticles != null)
		{
			for (i = 0; i < selectedCharacter.jetPackParticles.Length; i++)
            {
                ParticleSystem.EmissionModule e = selectedCharacter.jetPackParticles[i].emission;
                e.enabled = false;
			}
		}

		SetRagdoll (false, true);

		AddTagRecursively (transform, "Player");
		GetComponent <SphereCollider >().radius = selectedCharacter.colliderRadius;
	}
	
	/// <summary>
	/// The reverse flag is read from PatchMaker before the length is measured. A negative portalPos
	/// puts the portal 100 units before the end: on a 500-unit path, 1 - 100/500 = 0.8; otherwise
	/// portalPos 300 gives 0.6. portalCreated is cleared so the new path gets its own portal.
	/// </summary>
	public void SetSplinePoints(Transform currentSplineGroup, float portalPos)
	{
		splinePoints = null;
		splinePoints = SplineHelperFunctions.SplineHelper.GetSplinePoints (currentSplineGroup);
        if(PatchMaker.reverseSpline)
        {
            splinePoints = SplineHelperFunctions.SplineHelper.ReverseSplinePoints(splinePoints);
        }
		pathLength = SplineHelperFunctions.SplineHelper.GetPathLength (splinePoints);
		witchAdditionalLerp = witchDistance / pathLength;

		witchPortalType = WitchPortalType.Portal;
		
		if (portalPos < 0) {
			witchPortalCreationLerpValue = 1 - 100 / pathLength;
		} else {
			witchPortalCreationLerpValue = portalPos / pathLength;
		}

		witchSplineLerp = splineLerp + witchAdditionalLerp;

		portalCreated = false;
	}

	/// <summary>
	/// Starts flight: turns jetpack emission on and starts the input coroutine. Setting
	/// flyingStarted lets FixedUpdate get past its first check.
	/// </summary>
	public void PlayButton()
	{
	    if(selectedCharacter.jetPackParticles != null)
        {
            for (int i = 0; i < selectedCharacter.jetPackParticles.Length; i++)
            {
                ParticleSystem.EmissionModule e = selectedCharacter.jetPackParticles[i].emission;
                e.enabled = true;
            }
        }

		StartCoroutine (LevelController.playerInputScript.EnableControls());
        if (GetComponent<CurrentPath>())
        {
            GetComponent<CurrentPath>().StartRecording();
        }
			// Places the generator's progress just behind the witch, 0.0001 of the path.
			ElementsGenerator.splineLerp = witchSplineLerp - 0.0001f;
		flyingStarted = true;
	}
	
	void FixedUpdate()
	{
		#region Slider
        // Read before the flying and death checks, so speed can be changed before launch and while
        // dead.
        float t = Input.GetAxis("Mouse ScrollWheel");
        splineSpeed += t * 5;
        splineSpeed = Mathf.Clamp(splineSpeed, 0, 80f);
		#endregion

        #region Death Conditions
        // The order matters. Nothing moves before launch. Status 100 runs DeathStart once and
        // moves to 110, which then returns on every step. Status 200 does the same with the
        // time-warp coroutine but does not return, so that one step still runs movement.
        if (!flyingStarted)
        {
            return;
        }
		else if (deathStatus == 100) {
			DeathStart ();
			deathStatus = 110;
			return;
		} else if (deathStatus == 110) {
			return;
		}
		
		if (deathStatus == 200) {
			DeathStart ();
			StartCoroutine ("WarpTime");
			deathStatus = 210;
		} else if (deathStatus == 210) {
			return;
		}
        #endregion Death Conditions

        #region Game pause conditions
        // While paused, the trail is hidden and movement is skipped; it is shown again on the
        // first unpaused step.
        if (LevelController.gamePaused)
        {
            if (trailVfx.gameObject.activeSelf)
            {
                trailVfx.gameObject.SetActive(false);
            }
            return;
        }
        else
        {
            if (!trailVfx.gameObject.activeSelf)
            {
                trailVfx.gameObject.SetActive(true);
            }
        }
        #endregion Game pause conditions
		float finalHorInput = Input_Script.horizontalInput;
        float finalverInput = Input_Script.verticalInput;

		// Steering is ignored during a capture and once RecenterOnSpline has been called.
		if(witchCaptureStatus != 0 || recenterOnSpline)
		{
			finalHorInput = 0f;
            finalverInput = 0f;
		}
		
		// Roll eases toward input times currentRoll; the rate is divided by
		// LevelController.timeScale. Input 0.5 aims at -20 degrees, then the clamp keeps it within
		// plus or minus rollMaxLimit.
		visualRoll = Mathf.Lerp (visualRoll, finalHorInput * currentRoll, Time.fixedDeltaTime * rollSpeed / LevelController.timeScale);
		visualRoll = Mathf.Clamp (visualRoll, -rollMaxLimit, rollMaxLimit);
		visualTransform.localEulerAngles = new Vector3 (0, 0, visualRoll);

		witchSplineLerp = splineLerp + witchAdditionalLerp;
		
		//move the witch
		if (witchSplineLerp <= 1) 
		{
			witch.transform.position = SplineHelperFunctions.SplineHelper.Interp(splinePoints, witchSplineLerp);
			// Looking at a point 0.001 further on faces the witch along the path's direction.
			witch.transform.LookAt (SplineHelperFunctions.SplineHelper.Interp(splinePoints, witchSplineLerp + 0.001f));
		} else {
			witch.transform.position = new Vector3(1000, 1000, 1000);
		}
		

		// Fires once per path, because portalCreated stays true until SetSplinePoints clears it.
		if (!portalCreated && witchSplineLerp > witchPortalCreationLerpValue) 
		{
			witch.CreatePortal (witchPortalType);
			portalCreated = true;
		}

		//if normal situation, go on spline
		if(witchCaptureStatus == 0)
		{
			wantedCenterPosition = SplineHelperFunctions.SplineHelper.Interp(splinePoints, splineLerp);
			currentSP.position = wantedCenterPosition;

			currentSP.LookAt (SplineHelperFunctions.SplineHelper.Interp(splinePoints, splineLerp + 0.001f));
		}
		else //else, follow capture sequence
		{
			// During a capture the rig is sampled ahead of the player's own progress by
			// captureSeqSplineLerp.
			wantedCenterPosition = SplineHelperFunctions.SplineHelper.Interp(splinePoints, splineLerp + captureSeqSplineLerp);
			currentSP.position = wantedCenterPosition;
			currentSP.LookAt (SplineHelperFunctions.SplineHelper.Interp(splinePoints, splineLerp + captureSeqSplineLerp + 0.001f));
		}
		
		if (witchCaptureStatus != 0) {
			// Before status 40 the base offset eases toward a per-character spot at 2 per second.
			// From 40 on it eases back to zero.
			if (witchCaptureStatus < 40) 
			{
				if (selectedCharacter.characterType == CharacterType.eldiablo)
				{
					childStartPosition = Vector3.Lerp (childStartPosition, new Vector3 (1, -2, 0), Time.fixedDeltaTime * 2f);
				}
				else if (selectedCharacter.characterType == CharacterType.femaleaviator)
				{
					childStartPosition = Vector3.Lerp (childStartPosition, new Vector3 (0, -1, 0), Time.fixedDeltaTime * 2f);
				}
				else if (selectedCharacter.characterType == CharacterType.yb)
				{
					childStartPosition = Vector3.Lerp (childStartPosition, new Vector3 (0, -1.6f, 0), Time.fixedDeltaTime * 2f);
				}
				else if (selectedCharacter.characterType == CharacterType.chicken)
				{
					childStartPosition = Vector3.Lerp (childStartPosition, new Vector3 (0.7f, -1f, 0), Time.fixedDeltaTime * 2f);
				}
				else if (selectedCharacter.characterType == CharacterType.butcher)
				{
					childStartPosition = Vector3.Lerp (childStartPosition, new Vector3 (0, -6, -2), Time.fixedDeltaTime * 2f);
				}
				else if (selectedCharacter.characterType == CharacterType.hotpants)
				{
					childStartPosition = Vector3.Lerp (childStartPosition, new Vector3 (-0.4f, -1.4f, 0f), Time.fixedDeltaTime * 2f);
				}
				else 
				{
					childStartPosition = Vector3.Lerp (childStartPosition, new Vector3 (1, -2, 0), Time.fixedDeltaTime * 2f);
				}

			} 
			else 
			{
				childStartPosition = Vector3.Lerp (childStartPosition, Vector3.zero, Time.fixedDeltaTime * 2f);
			}
		}
		

		// Target offset is the base plus input times maxDist times sensitivity, clamped to plus or
		// minus maxDist. With maxDist 10, sensitivity 1 and input 0.5 that gives 5. Vertical input
		// is negated, so positive input moves down.
		float maxDist = elementGenerator.maxDistanceFromCenter;
		float smoothXPos = Mathf.Clamp(childStartPosition.x + finalHorInput * maxDist * sensitivity, -maxDist, maxDist);
		float smoothYPos = Mathf.Clamp(childStartPosition.y + finalverInput * -maxDist * sensitivity, -maxDist, maxDist);
		
		// Total distance is the truncated lengths of finished paths plus the truncated distance on
		// this one.
		LevelController.distanceTravelled = LevelController.previousPatchesTotalDistance + GetDistanceOnCurrentSpline();
		LevelController.CalculateScore ();
		
		// The child eases toward the target; wantedChild takes half its offset, and offset adds
		// (0, 2p, p) for the camera's posOffset p.
		currentSPChild.localPosition = Vector3.Lerp (currentSPChild.localPosition, new Vector3(smoothXPos, smoothYPos, 0), Time.fixedDeltaTime * turningSpeed * 0.6f);
		currentSPWantedChild.localPosition = currentSPChild.localPosition * 0.5f;
		currentSPWantedChild.localEulerAngles = currentSP.localEulerAngles;

		float finalPosOffset = camFollow.posOffset;
		
		currentSPOffset.localPosition = currentSPWantedChild.localPosition + new Vector3(0, finalPosOffset * 2, finalPosOffset); 
		currentSPOffset.transform.localEulerAngles = currentSP.localEulerAngles;
		
		// The body is put on the child's world position. It copies the rig's rotation with pitch
		// clamped after MyMath.NormalizedAngle and roll set to 0.
		rb.position = currentSPChild.position;
        myTransform.localEulerAngles = currentSP.localEulerAngles;
		myTransform.localEulerAngles = new Vector3(Mathf.Clamp(MyMath.NormalizedAngle(myTransform.localEulerAngles.x),
               upAngleLimit, diveDownAngleLimit), myTransform.localEulerAngles.y, 0f);

		// True on the first step of each path, including the step after a wrap.
		if (splineLerp == 0)
		{
			camFollow.SetAngleY ();
		}
        
		// Step is fixedDeltaTime times speed over path length. At 0.02 s, speed 40 and an 800-unit
		// path that is 0.001 a step, or 40 units per second.
		splineLerp = splineLerp + Time.fixedDeltaTime * splineSpeedFactor/pathLength;
        splineSpeedFactor = splineSpeed;
		
		//end of spline reached
		if (splineLerp >= 1) {
			splineLerp = 0;
			LevelController.previousPatchesTotalDistance += (int)pathLength;
			
			levelManager.ReachedEndOfPatch ();
						
			ElementsGenerator.currentPatternStatus = 0;
		}
		
		SetAnimation ();
		
		float tempVerInput = finalverInput;
		if(inputScriptRef.invertY)
		{
			tempVerInput = tempVerInput * -1;
		}
		
		// Runs after this step's movement, so a status change shows on the next step.
		if(witchCaptureStatus != 0)
		{
			WitchCaptureSequence ();
		}
	
	}
	
	void OnTriggerStay(Collider other)
	{
		int layerNo = other.gameObject.layer;
        // Each step inside a trigger on layer 17 sets riverParticlesTime to 0.5.
        if(layerNo == 17)
        {
            riverParticlesTime = 0.5f;
        }
	}
	
	void OnTriggerEnter(Collider other)
	{
		int layerNo = other.gameObject.layer;
	}
	
	/// <summary>
	/// Tags the transform, then every descendant depth first.
	/// </summary>
	void AddTagRecursively(Transform trans, string tag)
	{
		trans.gameObject.tag = tag;
		if(trans.childCount > 0)
		{
			foreach(Transform child in trans)
			{
				AddTagRecursively(child, tag);
			}
		}
	}
	
	/// <summary>
	/// Layer 11 contacts record the other object's tag and call MakeHimDead, which does nothing
	/// while god mode is on.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if(disableCollider)
		{
			return;
		}
		
		int layerNo = collision.gameObject.layer;
		if(layerNo == 11)
		{
			diedBy  = collision.gameObject.tag;
			MakeHimDead();
		}
	}
	
	/// <summary>
	/// Enabling clones the jetpack as its own physics body (mass 50, drag 2) and hides the
	/// original. It saves the pose, then lets every body under fbxRoot collide under physics.
	/// Disabling makes them kinematic triggers with the ragdoll material; the animator returns only
	/// when isAnim is true.
	/// </summary>
	void SetRagdoll(bool enabled, bool isAnim)
	{
		if(enabled)
		{
			if(selectedCharacter.jetpack)
			{
				ragdollJetpack = Instantiate(selectedCharacter.jetpack, selectedCharacter.jetpack.position, 
																		selectedCharacter.jetpack.rotation);
				ragdollJetpack.GetComponent<Collider>().enabled = true;
                ragdollJetpack.gameObject.AddComponent<Rigidbody>();
				ragdollJetpack.GetComponent <Rigidbody>().mass = 50;
				ragdollJetpack.GetComponent <Rigidbody>().drag = 2f;
				selectedCharacter.jetpack.GetComponent<Renderer>().enabled = false;
			}

			// Must come before the bodies go non-kinematic, so the saved pose is the animated one.
			SaveRagdoll();
			Rigidbody[] allRb = selectedCharacter.fbxRoot.GetComponentsInChildren<Rigidbody>();
			foreach(Rigidbody r in allRb)
			{
				r.isKinematic = false;
				r.GetComponent<Collider>().isTrigger = false;
			}

			animationComponent.enabled = false;
		}
		else
		{
			Rigidbody[] allRb = selectedCharacter.fbxRoot.GetComponentsInChildren<Rigidbody>();
			foreach(Rigidbody r in allRb)
			{
				r.isKinematic = true;
				r.GetComponent<Collider>().isTrigger = true;
				r.GetComponent<Collider>().material = ragdollPhysicsMaterial;
				r.drag = 0.05f;
			}
			if(isAnim)
			{
				animationComponent.enabled = true;
			}
		}

	}
	
	/// <summary>
	/// Stores each transform under fbxRoot with its local rotation, by matching index, plus
	/// rigRoot's local position and the jetpack's world pose.
	/// </summary>
	void SaveRagdoll()
	{
		Transform[] allJointsInChild = selectedCharacter.fbxRoot.GetComponentsInChildren<Transform>();
		allJoints = new Transform[allJointsInChild.Length];
		allJointRotations = new Quaternion[allJointsInChild.Length];
		
		int i = 0;
		foreach(Transform child in selectedCharacter.fbxRoot.GetComponentsInChildren<Transform>())
		{
			allJoints[i] = child;
			allJointRotations[i] = child.localRotation;
			i++;
		}

		rootPosition = selectedCharacter.rigRoot.localPosition;

		if(selectedCharacter.jetpack)
		{
			jetpackPosition = selectedCharacter.jetpack.position;
			jetpackRotation = selectedCharacter.jetpack.rotation;
		}
	}
	
	/// <summary>
	/// Blends every joint, the root and the jetpack clone from where physics left them to the saved
	/// pose. The blend value grows 0.8 per second, about 1.25 s. The pass that reaches 1 snaps
	/// exact values; the clone is then destroyed, the real jetpack shown, and Revive called.
	/// </summary>
	IEnumerator RagdollToAnim()
	{
		int i = 0;
		
		allJointCurrentRotations = new Quaternion[allJoints.Length];
		for(i = 0; i < allJoints.Length; i++)
		{
			allJointCurrentRotations[i] = allJoints[i].localRotation;
		}
		
		rootCurrentPosition = selectedCharacter.rigRoot.localPosition;
		
		Vector3 jetpackCurrentPosition = Vector3.zero;
		Quaternion jetpackCurrentRotation = Quaternion.identity;
		
		if(selectedCharacter.jetpack)
		{
			jetpackCurrentPosition = ragdollJetpack.position;
			jetpackCurrentRotation = ragdollJetpack.rotation;
		}
		
		float rotationLerp = 0f;
		while(rotationLerp <= 1f)
		{
			for(i = 0; i < allJoints.Length; i++)
			{
				allJoints[i].localRotation = Quaternion.Lerp(allJointCurrentRotations[i], 
				                                             allJointRotations[i], 
				                                             rotationLerp);
			}
			
			selectedCharacter.rigRoot.localPosition = Vector3.Lerp (rootCurrentPosition, rootPosition, rotationLerp);
			
			if(selectedCharacter.jetpack)
			{
				ragdollJetpack.position = Vector3.Lerp(jetpackCurrentPosition, jetpackPosition, rotationLerp);
				ragdollJetpack.rotation = Quaternion.Lerp(jetpackCurrentRotation, jetpackRotation, rotationLerp);
			}
			
			rotationLerp = rotationLerp + 0.8f * Time.deltaTime;
			
			if(rotationLerp >= 1f)
			{
				for(i = 0; i < allJoints.Length; i++)
				{
					allJoints[i].localRotation = allJointRotations[i];
					selectedCharacter.rigRoot.localPosition = rootPosition;
				}
				
				if(selectedCharacter.jetpack)
				{
					ragdollJetpack.position = jetpackPosition;
					ragdollJetpack.rotation = jetpackRotation;
				}
			}
			
			yield return new WaitForEndOfFrame();
		}
		if(selectedCharacter.jetpack)
		{
			Destroy(ragdollJetpack.gameObject);
			selectedCharacter.jetpack.GetComponent<MeshRenderer>().enabled = true;
		}
		
		Revive ();

		Sound_Manager_Script.instance.PlayMusic (soundsList.gameplayMusic);
	}
	
	/// <summary>
	/// deathStatus 0 lets FixedUpdate resume movement. God mode turns on and is cleared 2 seconds
	/// later by DisableGodModeAfterSomeTime; the revive is counted and saved.
	/// </summary>
	void Revive()
	{
		animationComponent.enabled = true;
        if(selectedCharacter.jetPackParticles != null)
        {
            for (int i = 0; i < selectedCharacter.jetPackParticles.Length; i++)
            {
                ParticleSystem.EmissionModule e = selectedCharacter.jetPackParticles[i].emission;
                e.enabled = true;
            }
        }

		rb.angularDrag = 100;
		deathStatus = 0;
		Powerups_Controller.godMode = true;
		camFollow.ReviveCamera ();

		GameController.numRevived++;
		GameController.SaveStats ();

		StartCoroutine (DisableGodModeAfterSomeTime (2f));

		camFollow.SetCamState (CameraState.Flying);
        if (onRevive != null)
        {
            onRevive();
        }
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so multiplying by timeScale keeps the real wait near
	/// seconds: at timeScale 0.5 it waits 1 scaled second, 2 real seconds.
	/// </summary>
	IEnumerator DisableGodModeAfterSomeTime(float seconds)
	{
		yield return new WaitForSeconds (seconds * Time.timeScale);
		Powerups_Controller.godMode = false;
	}
	
	/// <summary>
	/// Makes the bodies kinematic triggers but leaves the material and animator alone, so
	/// RagdollToAnim can pose the joints by hand.
	/// </summary>
	void DisableRagdoll()
	{
		Rigidbody[] allRb = selectedCharacter.fbxRoot.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody r in allRb)
		{
			r.isKinematic = true;
			r.GetComponent<Collider>().isTrigger = true;
		}
	}
	
	/// <summary>
	/// Turns off the player's collider and pushes the rig root forward with force 1000 every frame
	/// for 2 seconds. The local rb here is rigRoot's body, not the player's Rigidbody field.
	/// </summary>
	IEnumerator RagdollForceOnDeath()
	{
		sphereCollider.enabled = false;
		isRagdollUnderForce = true;
		float lerpDuration = 2;
		float timeElapsed = 0;
		Vector2 rand = new Vector2 (Random.value, Random.value);

		Rigidbody rb = selectedCharacter.rigRoot.GetComponent<Rigidbody>();
		while (timeElapsed < lerpDuration)
		{
			Vector3 forceDirection = rb.transform.forward;
			
			rb.AddForce(forceDirection * 1000);
			
			timeElapsed += Time.deltaTime;
			
			yield return null;
		}
		
		isRagdollUnderForce = false;
	}
	
	/// <summary>
	/// Phase 10 pushes the root, and the jetpack clone if any, up at 1.3 and forward at 0.75 times
	/// forceMultiplier each frame for 0.4 s. Phase 20 then pulls down for 0.35 s.
	/// </summary>
	IEnumerator RagdollUpwardForceOnDeathRiver()
	{
		float upTime = 0f;
		
		int ragdollState = 10;
		while(true)
		{
			if(ragdollState == 10)
			{
				selectedCharacter.rigRoot.GetComponent <Rigidbody>().AddForce(Vector3.up * selectedCharacter.forceMultiplier * 1.3f + 
				                                                                      myTransform.forward * selectedCharacter.forceMultiplier * 0.75f);
				if(selectedCharacter.jetpack)
				{
					ragdollJetpack.GetComponent <Rigidbody>().AddForce(Vector3.up * selectedCharacter.forceMultiplier * 1.3f + 
					                                                                      myTransform.forward * selectedCharacter.forceMultiplier * 0.75f);
				}
				
				upTime = upTime + Time.deltaTime;
				if(upTime > 0.4f)
				{
					ragdollState = 20;
					upTime = 0f;
				}
			}
			else if(ragdollState == 20)
			{
				selectedCharacter.rigRoot.GetComponent <Rigidbody>().AddForce(Vector3.up * -selectedCharacter.forceMultiplier * 1f);
				if(selectedCharacter.jetpack)
				{
					ragdollJetpack.GetComponent <Rigidbody>().AddForce(Vector3.up * -selectedCharacter.forceMultiplier * 1f);
				}
				
				upTime = upTime + Time.deltaTime;
				if(upTime > 0.35f)
				{
					break;
				}
			}
			
			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	/// <summary>
	/// Blend values are set only for three character types. Roll 20 with rollMaxLimit 40 gives
	/// leftrightBlend -0.5. Pitch 25 gives updownBlend 0.5, and pitch -5 over upAngleLimit -5 gives
	/// -1.
	/// </summary>
	void SetAnimation()
	{
		float ang = MyMath.NormalizedAngle(myTransform.localEulerAngles.x);
        float side = MyMath.NormalizedAngle(myTransform.Find("visual").localEulerAngles.z);

        if (selectedCharacter.characterType == CharacterType.eldiablo || selectedCharacter.characterType == CharacterType.femaleaviator ||
            selectedCharacter.characterType == CharacterType.hotpants)
        {
            animationComponent.SetFloat("leftrightBlend", -side / rollMaxLimit);
            if (ang >= 0)
            {
                animationComponent.SetFloat("updownBlend", ang / diveDownAngleLimit);
            }
            else if (ang < 0)
            {
                animationComponent.SetFloat("updownBlend", -ang / upAngleLimit);
            }
        }

        // Animator speed is the inverse of LevelController.timeScale.
        animationComponent.speed = 1f / LevelController.timeScale;
	}
	
	/// <summary>
	/// Hides the witch, stops jetpack emission and tells LevelController of the death.
	/// </summary>
	void DeathStart()
	{
		witch.gameObject.SetActive(false);

        if (selectedCharacter.jetPackParticles != null)
        {
            for (int i = 0; i < selectedCharacter.jetPackParticles.Length; i++)
            {
                ParticleSystem.EmissionModule e = selectedCharacter.jetPackParticles[i].emission;
                e.enabled = false;
            }
        }

		levelController.Died ();
	}
	
	/// <summary>
	/// Ragdoll is enabled with isAnim false, so the animator stays off. The next FixedUpdate sees
	/// 100 and runs DeathStart.
	/// </summary>
	public void MakeHimDead()
	{
		if(!Powerups_Controller.godMode)
		{
			trailVfx.gameObject.SetActive(false);
			SetRagdoll(true, false);
			
			Sound_Manager_Script.instance.PlayMusic (soundsList.transitionMusic);
			if(!isRagdollUnderForce)
			{
				StartCoroutine(RagdollForceOnDeath());
			}
			deathStatus = 100;
		}

	}

	/// <summary>
	/// Truncated, e.g. splineLerp 0.25 on an 800-unit path gives 200.
	/// </summary>
	public int GetDistanceOnCurrentSpline()
	{
		return (int)(splineLerp * pathLength);
	}
	
	/// <summary>
	/// Only 110 and 210 start a continue; the witch's rotation is reset in every case.
	/// </summary>
	public void ContinueGame()
	{
		if(deathStatus == 110)
		{
			StartCoroutine("ContinueGameNormally");
		}
		else if(deathStatus == 210)
		{
			StartCoroutine ("ContinueFromTimeWarp");
		}

		witch.transform.rotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Continue after a normal death (status 110): the ragdoll is turned off and blends back to the
	/// saved pose, which ends in Revive; the witch and the trail come back, and the collider once
	/// Revive's god mode is on, so the obstacle still at the spot does not kill again.
	/// </summary>
	IEnumerator ContinueGameNormally()
	{
		DisableRagdoll();
		witch.gameObject.SetActive(true);
		trailVfx.gameObject.SetActive(true);
		yield return StartCoroutine(RagdollToAnim());
		sphereCollider.enabled = true;
	}
	
	/// <summary>
	/// God mode is set first so nothing kills the player while input is locked; FixedUpdate then
	/// drives WitchCaptureSequence.
	/// </summary>
	public void StartWitchCaptureSequence()
	{
		Powerups_Controller.godMode = true;
		witchCaptureStatus = 10;
	}
	
	/// <summary>
	/// 10 computes the gap to the witch less 2 units: lead 12.5 on a 500-unit path gives 0.025 -
	/// 0.004 = 0.021. 20 closes it at 3 units per second, then triggers the take animation and
	/// delayed sound. 30 waits 1 s; 40 backs off at 2 units per second to 0. 50 holds; 100
	/// schedules god mode off after 3 s, resets pattern and mission flags and returns to 0.
	/// </summary>
	void WitchCaptureSequence()
	{
		if (witchCaptureStatus == 10)
		{
			captureSeqSplineLerpDiff = witchSplineLerp - splineLerp - (2f/pathLength);
			print(captureSeqSplineLerpDiff);
			captureSeqSplineLerp = 0f;
			witchDelayTime = 0;
			
			witchCaptureStatus = 20;
		}
		else if (witchCaptureStatus == 20)
		{
			captureSeqSplineLerp = captureSeqSplineLerp + Time.fixedDeltaTime * 3f/ pathLength;
			if(captureSeqSplineLerp >= captureSeqSplineLerpDiff)
			{
				captureSeqSplineLerp = captureSeqSplineLerpDiff;
				
				animationComponent.SetTrigger("takeartifacttrigger");
				StartCoroutine("PlayPouchRattleSoundDelayed");
				witchDelayTime = 0;
				
				witchCaptureStatus = 30;
			}
		}
		else if (witchCaptureStatus == 30)
		{
			witchDelayTime = witchDelayTime + Time.fixedDeltaTime;
			if(witchDelayTime > 1f)
			{
				witchDelayTime = 0;
				witchCaptureStatus = 40;
			}
		}
		else if (witchCaptureStatus == 40)
		{
			captureSeqSplineLerp = captureSeqSplineLerp - Time.fixedDeltaTime * 2f/ pathLength;
			if(captureSeqSplineLerp <= 0)
			{
				captureSeqSplineLerp = 0;
				witchDelayTime = 0;
				witchCaptureStatus = 50;
			}
		}
		else if (witchCaptureStatus == 50)
		{
		}
		else if (witchCaptureStatus == 100)
		{
			StartCoroutine (DisableGodModeAfterSomeTime (3f));
			
			ElementsGenerator.currentPatternStatus = 0;
			LevelController.missionCompleteSequencePlaying = false;
			
			witchCaptureStatus = 0;
		}

	}

	IEnumerator PlayPouchRattleSoundDelayed()
	{
		yield return new WaitForSeconds (0.65f);
		Sound_Manager_Script.instance.PlaySound (soundsList.success_mission_pt1, false);
	}

	/// <summary>
	/// Moves timeScale and fixedDeltaTime from their current values to the targets, at 2 per scaled
	/// second. Mathf.Lerp clamps t, so running to 1.05 lands exactly on the targets.
	/// </summary>
	IEnumerator ScaleTime(float timeScale, float fixedDeltaTime)
	{
		float lerpValue = 0f;
		float startingTimeScale = Time.timeScale;
		float startingFixedDeltaTime = Time.fixedDeltaTime;

		while(lerpValue < 1.05f)
		{
			Time.timeScale = Mathf.Lerp (startingTimeScale, timeScale, lerpValue);
			Time.fixedDeltaTime = Mathf.Lerp (startingFixedDeltaTime, fixedDeltaTime, lerpValue);
			lerpValue = lerpValue + Time.deltaTime * 2f;
			yield return new WaitForEndOfFrame ();
		}
	}

	/// <summary>
	/// Static, so it can be started from any MonoBehaviour; after 1.5 s it sets the bonus to 8.
	/// </summary>
	public static IEnumerator IncreaseSpeedAfterSomeTime()
	{
		yield return new WaitForSeconds(1.5f);
		dailyBonusAdditionalSpeed = 8;
	}
	
	/// <summary>
	/// Clears the bonus after 2 s, then after 1 s more clears god mode and sets magnetism back to
	/// 1.
	/// </summary>
	IEnumerator DisableDailyBonusPUAfterSomeTime()
	{
		yield return new WaitForSeconds(2f);
		dailyBonusAdditionalSpeed = 0;
		
		yield return new WaitForSeconds(1f);
		Powerups_Controller.godMode = false;
		Powerups_Controller.magnetismFactor = 1;
	}
	
	/// <summary>
	/// Progress at distance times 10/7 before the path's end, e.g. length 700 and distance 70 gives
	/// (700 - 100)/700 = 0.857.
	/// </summary>
	public static float GetSplineLerpValue(float distance)
	{
		return (pathLength - distance * 10f/7f)/pathLength;
	}
	
	public void RecenterOnSpline()
	{
		recenterOnSpline = true;
	}

	/// <summary>
	/// Waits for the end of the frame before deactivating the object.
	/// </summary>
	IEnumerator Deactivate()
	{
		yield return new WaitForEndOfFrame ();
		gameObject.SetActive (false);
	}
}
