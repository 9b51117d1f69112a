/*
 * Plays the room intro that comes before gameplay. Update runs RoomSequence, a per-frame state
 * machine keyed by seqState: it idles the player model, and once StartSequence sets state 10 the
 * witch appears, picks up her pouch, turns, conjures portal particles and flies into the portal,
 * with the player model running or flying in after her. All states share one timer, lerpTime, and
 * keep lerp start points in transformVectorLerp, so each state resets them when it hands over.
 * Per-character animator triggers are timed by coroutines started by name. The sequence ends in
 * GotoGameMode, which starts the level and destroys this object, and a click or touch after state
 * 10 jumps straight there behind a white flash.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Room : MonoBehaviour
{
	/// <summary>
	/// Shared timer for every timed state in RoomSequence. Each state adds Time.deltaTime to it,
	/// sometimes scaled, and sets it back to zero when moving on, so a state that hands over
	/// without resetting it passes its elapsed time to the next state.
	/// </summary>
	float lerpTime;
	/// <summary>
	/// Found in Start as the child RoomWitch; the sequence moves and rotates it directly.
	/// </summary>
	Transform witchTransform;
	/// <summary>
	/// Found in Start as the child RoomPlayer; it is the parent of the instantiated character model
	/// and is what the sequence moves into the portal.
	/// </summary>
	Transform playerTransform;
	public GameObject witchPouch;
	public Transform wandSpawnPoint;
	Animator witchAnimator;
	
	Animator playerAnimator;
	public Transform witchStartPoint;
	public GameObject roomPortal;
	public GameObject portalCreation;
	/// <summary>
	/// Target point of the portal, read from the child RoomPortalPosition in Start; state 80
	/// overwrites its height for some characters.
	/// </summary>
	Vector3 startingPortalPosition;
	Transform portalCreationParticlesTransform;
	public Transform cameraTransform;
	/// <summary>
	/// Yaw the witch is turned to during state 50, running from 90 down to -90 degrees.
	/// </summary>
	float transformLerp;
	/// <summary>
	/// Start point of the current position lerp: the particles' spawn point in state 60, the
	/// witch's position in state 70, and the player's position in states 90 and 95.
	/// </summary>
	Vector3 transformVectorLerp;
	public GameObject groundArtifact;
	public GameObject handArtifact;
	public GameObject groundArtifacts;
	public GameObject witchPoof;
	public GameObject[] roomCharacters;
	public bool enableRoomSequence;
	/// <summary>
	/// Instantiated copy of the selected roomCharacters prefab, parented under playerTransform; the
	/// pink-lady and butcher coroutines move its local position.
	/// </summary>
	Transform currentPlayerFBXRoot;
	/// <summary>
	/// Idle wait for state 1: 1 to 2 seconds from Start, then 1.5 to 3.5 seconds each time state 3
	/// loops back.
	/// </summary>
	float randomTimeLimitToChangeIdleAnimations;
	LevelManager levelManager;
	/// <summary>
	/// Static, so its value is shared by all Room instances and kept across scene loads; when
	/// false, Start skips the intro and goes to the game at the end of the frame.
	/// </summary>
	public static bool sequenceFromStart = true;
	PatchMaker patchMaker;
	public bool hideRoom;
	public bool testLevel;
   
	/// <summary>
	/// Flash quad under the main camera, looked up in SetCurrentSelectedCharacter.
	/// </summary>
	MeshRenderer whiteFlash;
    /// <summary>
    /// Set true in state 10 and cleared by the first click or touch after that, so the skip runs at
    /// most once.
    /// </summary>
    bool EnableSkipSequence = false;
    CameraFollow camFollow;
    /// <summary>
    /// Current step of RoomSequence. -10 is the entry state, 1 to 3 loop the idle, 10 to 95 play
    /// the portal sequence, 1000 launches the game, and -100 matches no branch, so nothing more
    /// happens.
    /// </summary>
    int seqState = -10;
    

    // Use this for initialization
    void Start ()
    {
      
        patchMaker = FindObjectOfType<PatchMaker>();
        witchTransform = transform.Find("RoomWitch");
        playerTransform = transform.Find("RoomPlayer");
        // Needs playerTransform, so it comes after the Find calls; it also looks up whiteFlash,
        // which must be done before whiteFlash is hidden further down.
        SetCurrentSelectedCharacter();
        witchAnimator = witchTransform.Find("witch_anims").GetComponent<Animator>();
        startingPortalPosition = transform.Find("RoomPortalPosition").position;
        // -100 keeps RoomSequence from stepping while StartGoingToGameMode waits for the end of
        // this frame.
        if (!sequenceFromStart)
        {
            seqState = -100;
            StartCoroutine(StartGoingToGameMode());
        }
        randomTimeLimitToChangeIdleAnimations = Random.Range(1.0f, 2f);
        levelManager = FindObjectOfType<LevelManager>();

        whiteFlash.gameObject.SetActive(false);
        // A deactivated room gets no Update calls, so neither the idle loop nor the sequence runs.
        if(hideRoom)
        {
            gameObject.SetActive(false);
        }
        
        FindObjectOfType<DayNightCycle>().SetRoomSettings();
        camFollow = FindObjectOfType<CameraFollow>();
    }



    /// <summary>
    /// Replaces the room's player model with the prefab at GameController.selectedCharacter; the
    /// shop also calls this when the selection changes. Instantiate places the copy at the prefab's
    /// transform in world space, and reparenting keeps that world pose, so the prefab's local
    /// position, rotation and scale are read first and applied again under playerTransform. The
    /// index must lie within roomCharacters.
    /// </summary>
    public void SetCurrentSelectedCharacter()
    {
        // The previous model is destroyed so repeated switches don't pile up models under
        // playerTransform.
        if(currentPlayerFBXRoot)
        {
            Destroy(currentPlayerFBXRoot.gameObject);
        }

        int characterIndex = GameController.selectedCharacter;
        Vector3 startPos = roomCharacters[characterIndex].transform.localPosition;
        Vector3 startRotation = roomCharacters[characterIndex].transform.localEulerAngles;
        Vector3 startScale = roomCharacters[characterIndex].transform.localScale;
        currentPlayerFBXRoot = Instantiate(roomCharacters[characterIndex]).transform;
        currentPlayerFBXRoot.parent = playerTransform;
        currentPlayerFBXRoot.localPosition = startPos;
        currentPlayerFBXRoot.localEulerAngles = startRotation;
        currentPlayerFBXRoot.localScale = startScale;
        // The sequence drives this animator, so it must come from the new instance and not from
        // the one being destroyed.
        playerAnimator = currentPlayerFBXRoot.GetComponent<Animator>();
        whiteFlash = Camera.main.transform.Find("WhiteFlash").GetComponent<MeshRenderer>();

    }

    // Update is called once per frame
    void Update ()
	{
        RoomSequence();
    }

    void RoomSequence()
    {
        // The skip check comes before the state step each frame. It only acts after state 10 has
        // enabled it, and GotoGameMode runs 0.5 seconds later, while the white flash is holding at
        // full white, with the sequence still running underneath until then.
        if (Input.GetMouseButtonDown(0) || VRManager.instance.GetTouchButtonDown())
        {
            if (EnableSkipSequence)
            {
                EnableSkipSequence = false;
                StartCoroutine(WhiteFlash());
                Invoke("GotoGameMode", 0.5f);
            }
        }
        // The level's own witch is hidden while the room shows its witch; GotoGameMode activates
        // it again.
        if (seqState == -10)
        {
            LevelController.witchTransform.gameObject.SetActive(false);
            seqState = 0;
        }
		else if(seqState == 0)
		{
			// Waits until the player's current animation on layer 0 is more than halfway through
			// before moving the artifact from the ground to the hand.
			if(playerAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
			{
                if(handArtifact)
                {
                    groundArtifact.SetActive(false);
                    handArtifact.SetActive(true);
                }
				seqState = 1;
			}
		}
		else if(seqState == 1)
		{
			// States 1 to 3 form the idle loop: wait the random limit, wait 0.7 seconds more, then
			// wait for the animator to be in its idle state before choosing a new limit. It
			// repeats until StartSequence sets state 10.
			lerpTime += Time.deltaTime;
			if(lerpTime > randomTimeLimitToChangeIdleAnimations)
			{
				lerpTime = 0;
				seqState = 2;
			}
		}
		else if(seqState == 2)
		{
			lerpTime += Time.deltaTime;
			if(lerpTime > 0.7f)
			{
				lerpTime = 0;
				seqState = 3;
			}
		}
		else if(seqState == 3)
		{
			// The check is by state name on layer 0; if the animator never reaches idle, the loop
			// stays in this state.
			if(playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
			{
				lerpTime = 0;
				randomTimeLimitToChangeIdleAnimations = Random.Range(1.5f, 3.5f);
				seqState = 1;
			}
		}
		else if(seqState == 5)
		{
            // Sets the scene to how it looks just before the portal is made: the player posed at
            // the end of seatfall (normalized time 0.99), the witch at her start point facing -90
            // degrees with the pouch shown, and the camera at a fixed pose. It then joins the main
            // path at state 55, without the portal sounds that state 50 starts.
            playerAnimator.Play("seatfall", 0, 0.99f);
            witchAnimator.Play("createportalroom");
            witchTransform.position = witchStartPoint.position;
            witchTransform.localEulerAngles = new Vector3(0, -90, 0);
            witchPouch.SetActive(true);
            cameraTransform.position = new Vector3(63.5f, 43, 111.5f);
            cameraTransform.rotation = Quaternion.Euler(new Vector3(-9.1f, -160, 0.6f));

            lerpTime = 0;
            witchAnimator.SetTrigger("flyingtoportal");
            seqState = 55;
        }
        else if(seqState == 10)
		{
            
            // Entry point set by StartSequence; from here on a tap can skip to the game.
            EnableSkipSequence = true;
            lerpTime = 0;
            witchAnimator.SetTrigger("peaktoflyingtrigger");
            witchTransform.position = witchStartPoint.position;

            Sound_Manager_Script.instance.PlayMusic(soundsList.transitionMusic);
            Sound_Manager_Script.instance.StopSound(soundsList.firewood_crackling_loop);
            seqState = 20;
		}
		else if(seqState == 20)
		{
			// 0.3 seconds after state 10, the witch appears in a poof at her start point facing 90
			// degrees, and the player model gets its character-specific fall animation.
			lerpTime += Time.deltaTime;
			if(lerpTime > 0.3f)
			{
                
                Sound_Manager_Script.instance.PlaySound(soundsList.witch_poof);
				// The poof is a temporary instance destroyed after 3 seconds.
				Destroy(Instantiate(witchPoof, witchStartPoint.position + Vector3.up, witchPoof.transform.rotation), 3);
				witchTransform.position = witchStartPoint.position;
				witchTransform.localEulerAngles = new Vector3(0, 90, 0);
			   
                // The branches read LevelController.selectedCharacter, while the model was chosen
                // from GameController.selectedCharacter. yb and femaleaviator start a coroutine on
                // top of the shared trigger, and the chicken's trigger is sent from a coroutine
                // 0.2 seconds later instead.
                if(LevelController.selectedCharacter.characterType == CharacterType.yb)
                {
                    playerAnimator.SetTrigger("seatfalltrigger");
                    StartCoroutine("SetYBAnimationFaceForward");
                }else if(LevelController.selectedCharacter.characterType == CharacterType.chicken)
                {
                    StartCoroutine("SetHenStartingAnimation");
                }else if(LevelController.selectedCharacter.characterType == CharacterType.femaleaviator)
                {
                    playerAnimator.SetTrigger("seatfalltrigger");
                    StartCoroutine("SetPinkLadyAnimationLookup");
                }
                else
                {
                    playerAnimator.SetTrigger("seatfalltrigger");
                }
                if(handArtifact)
                {
                    groundArtifact.SetActive(false);
                    handArtifact.SetActive(false);
                }
				lerpTime = 0;
				seqState = 30;
			}
		}
		else if(seqState == 30)
		{
			// 0.5 seconds later the witch laughs and starts the pouch pickup; the rattle sound is
			// delayed 1 second in a coroutine.
			lerpTime += Time.deltaTime;
			if(lerpTime > 0.5f)
			{

                Sound_Manager_Script.instance.PlaySound(soundsList.witchlaugh1);
                witchAnimator.SetTrigger("pickpouchtrigger");
                StartCoroutine("PlayPouchPickupSoundDelayed");
                lerpTime = 0;
				seqState = 40;
			}
		}
		else if(seqState == 40)
		{
			// From 1 second on, the pouch is shown and the ground artifacts hidden, repeated every
			// frame until 1.5 seconds, when transformLerp is reset for the turn.
			lerpTime += Time.deltaTime;
			if(lerpTime > 1)
			{
				witchPouch.SetActive(true);  
				groundArtifacts.SetActive(false);
			}
            if (lerpTime > 1.5f)
            {
                lerpTime = 0;
                transformLerp = 0;
                seqState = 50;
            }
			
		}
		else if(seqState == 50)
		{
			// lerpTime grows at double speed, so the turn from 90 to -90 degrees takes 0.5
			// seconds; Mathf.Lerp clamps its factor, so an overshooting frame still lands on -90.
			// Example: after 0.25 seconds lerpTime is 0.5 and the yaw is 0.
			lerpTime += Time.deltaTime*2f;
            transformLerp = Mathf.Lerp(90f, -90f, lerpTime);
			witchTransform.localEulerAngles = new Vector3(0, transformLerp, 0);
			if(lerpTime > 1)
			{
				witchAnimator.SetTrigger("flyingtoportal");
                // The whoosh and the portal loop follow 1.3 and 1.95 seconds later, so the whoosh
                // plays about 0.15 seconds after state 55 spawns the particles.
                StartCoroutine("PlayPortalCreationSoundsDelayed");
				lerpTime = 0;
				seqState = 55;
                
			}
		}
		else if(seqState == 55)
		{
			// After 1.15 seconds the portal particles spawn at the wand, their position is saved
			// as the start for state 60, and the room lights flash through roomLightFlash on the
			// child Room.
			lerpTime += Time.deltaTime;
			if(lerpTime > 1.15f)
			{
				lerpTime = 0;
				transformLerp = 0;
				portalCreationParticlesTransform = Instantiate(portalCreation, wandSpawnPoint.position, Quaternion.identity).transform;
				transformVectorLerp = portalCreationParticlesTransform.position;
                transform.Find("Room").GetComponent<roomLightFlash>().flash();
                seqState = 60;
			}
		}
		else if(seqState == 60)
		{
			// At 1.6 times speed the particles travel from the wand to the portal point in 0.625
			// seconds; after that the portal effect spawns there and is destroyed 5 seconds later.
			lerpTime += Time.deltaTime*1.6f;
			portalCreationParticlesTransform.position = Vector3.Lerp(transformVectorLerp, startingPortalPosition, lerpTime);
			if(lerpTime > 1.0f)
			{
				lerpTime = 0;
				transformLerp = 0;
				GameObject go = Instantiate(roomPortal, startingPortalPosition, Quaternion.identity);
				Destroy(go,5);
				seqState = 65;
			}
		}
		else if(seqState == 65)
		{
			// Half a second pause, then the witch's current position becomes the start of her
			// flight.
			lerpTime += Time.deltaTime;
			if(lerpTime > 0.5f)
			{
				lerpTime = 0;
				transformLerp = 0;
				transformVectorLerp = witchTransform.position;
				seqState = 70;
			}
		}
		else if(seqState == 70)
		{
			// At 1.5 times speed the witch flies to half a unit below the portal point in about
			// 0.67 seconds.
			lerpTime += Time.deltaTime*1.5f;
			witchTransform.position = Vector3.Lerp(transformVectorLerp, startingPortalPosition + Vector3.down*0.5f, lerpTime);
			if(lerpTime > 1)
			{
				lerpTime = 0;
				// Moved far away instead of deactivated, so the witch stays active but out of
				// view.
				witchTransform.position = new Vector3(10000, 10000, 10000);

                // Character-specific run or fly triggers are sent from coroutines with their own
                // delays; types without a branch get the run trigger at once.
                if(LevelController.selectedCharacter.characterType == CharacterType.chicken)
                {
                    StartCoroutine("DelayedHenFlyingtowardsportaltrigger");
                }else if(LevelController.selectedCharacter.characterType == CharacterType.yb)
                {
                    StartCoroutine("DelayedYBRunningtowardsportaltrigger");
                }else if(LevelController.selectedCharacter.characterType == CharacterType.femaleaviator)
                {
                    StartCoroutine("DelayedPinkLadyRunningtowardsportaltrigger");
                }else if(LevelController.selectedCharacter.characterType == CharacterType.butcher)
                {
                    StartCoroutine("DelayedButcherRunningtowardsportaltrigger");
                }else if(LevelController.selectedCharacter.characterType == CharacterType.nito)
                {
                    StartCoroutine("DelayedNitoRunningtowardsportaltrigger");
                }
                else
                {
                    playerAnimator.SetTrigger("runningtowardsportaltrigger");
                }
				seqState = 80;
			}
		}
		else if(seqState == 80)
		{
			// After 0.6 seconds the player's position is saved as the start of the dash into the
			// portal.
			lerpTime += Time.deltaTime;
			if(lerpTime > 0.6f)
			{
				lerpTime = 0;
				transformLerp = 0;
				transformVectorLerp = playerTransform.position;
                // For these five types the target keeps the portal's x and z but moves to one unit
                // above the player's current height. Example: a player at y 40 gives a target at y
                // 41, which the non-chicken branch of state 90 lowers to 40, so the dash stays
                // level, while the chicken flies up to 41.
                if(LevelController.selectedCharacter.characterType == CharacterType.chicken 
                    || LevelController.selectedCharacter.characterType == CharacterType.yb
                    || LevelController.selectedCharacter.characterType == CharacterType.femaleaviator
                    || LevelController.selectedCharacter.characterType == CharacterType.butcher
                    || LevelController.selectedCharacter.characterType == CharacterType.nito)
                {
                    startingPortalPosition = new Vector3(startingPortalPosition.x, transformVectorLerp.y+1,  startingPortalPosition.z);
                }
				seqState = 90;
			}
		}
		else if(seqState == 90)
		{
			// The player moves in a straight line: the chicken aims at the target itself, the
			// others at one unit below it.
			lerpTime += Time.deltaTime;
            if(LevelController.selectedCharacter.characterType == CharacterType.chicken)
            {
                playerTransform.position = Vector3.Lerp(transformVectorLerp, startingPortalPosition, lerpTime);
            }else
            {
                playerTransform.position = Vector3.Lerp(transformVectorLerp, startingPortalPosition + Vector3.down, lerpTime);
            }
			
			// The flash starts at 0.75, and state 95 continues the same lerp because lerpTime is
			// not reset here.
			if(lerpTime > 0.75f)
			{
                StartCoroutine(WhiteFlash());
				seqState = 95;
			}
		}
        else if(seqState == 95)
        {
            // Finishes the dash from 0.75 to 1, then parks the player far away and destroys the
            // particles.
            lerpTime += Time.deltaTime;
            if (LevelController.selectedCharacter.characterType == CharacterType.chicken)
            {
                playerTransform.position = Vector3.Lerp(transformVectorLerp, startingPortalPosition, lerpTime);
            }
            else
            {
                playerTransform.position = Vector3.Lerp(transformVectorLerp, startingPortalPosition + Vector3.down, lerpTime);
            }

            if (lerpTime > 1f)
            {
                                
                lerpTime = 0;
                playerTransform.position = new Vector3(10000, 10000, 10000);
                Destroy(portalCreationParticlesTransform.gameObject);
				seqState = 1000;
            }
        }

        else if(seqState == 1000)
        {
                // Setting -100 matches no branch, so the launch runs only once.
                GotoGameMode();
                seqState = -100;


            }
    }

    /// <summary>
    /// Started when state 50 ends; the loop sound keeps playing until GotoGameMode stops it.
    /// </summary>
    IEnumerator PlayPortalCreationSoundsDelayed()
    {
        yield return new WaitForSeconds(1.3f);
        Sound_Manager_Script.instance.PlaySound(soundsList.portal_whoosh);
        yield return new WaitForSeconds(0.65f);
        Sound_Manager_Script.instance.PlaySound(soundsList.room_portal_loop);
    }

    /// <summary>
    /// The 1 second delay matches state 40, which shows the pouch 1 second after state 30 ends.
    /// </summary>
    IEnumerator PlayPouchPickupSoundDelayed()
    {
        yield return new WaitForSeconds(1.0f);

        Sound_Manager_Script.instance.PlaySound(soundsList.pouch_pickup_rattle);
    }

    /// <summary>
    /// Starts the portal sequence from outside this class. With enableRoomSequence off it goes to
    /// the game at the end of the frame instead; seqState is set to 10 either way.
    /// </summary>
    public void StartSequence()
	{
        if (!enableRoomSequence)
        {
            StartCoroutine(StartGoingToGameMode());
        }
        seqState = 10;
    }

    /// <summary>
    /// Each frame moves the camera a Time.deltaTime fraction of the remaining distance toward pos,
    /// so it eases in without ever landing exactly; the loop never exits and runs until stopped or
    /// until the object is destroyed.
    /// </summary>
    IEnumerator SetCameraBack(Vector3 pos)
    {
        while(true)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, pos, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Eases the camera toward the same pose that state 5 sets at once, rotating and moving by a
    /// Time.deltaTime fraction per frame; like SetCameraBack, it never ends by itself.
    /// </summary>
    IEnumerator SetCameraRotation()
    {
        Quaternion requiredRotation = Quaternion.Euler(new Vector3(-9.1f, -160, 0.6f));
        Quaternion currentRotation = Quaternion.Euler(cameraTransform.localEulerAngles);
        while (true)
        {
            currentRotation = Quaternion.Lerp(currentRotation, requiredRotation, Time.deltaTime);
            cameraTransform.rotation = currentRotation;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(63.5f, 43, 111.5f), Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Hands control to gameplay: it shows the level's player and witch, clears the pause and menu
    /// flags, initializes patchMaker and the player controller, counts and saves the launch,
    /// switches music, starts the level and finally destroys the room. It is reached from the skip
    /// Invoke, from state 1000 and from StartGoingToGameMode.
    /// </summary>
    void GotoGameMode()
    {
        // A skip after state 55 comes before state 95 removes the unparented portal particles.
        if (portalCreationParticlesTransform)
        {
            Destroy(portalCreationParticlesTransform.gameObject);
        }
        LevelController.gamePaused = false;
        LevelController.playerTransform.gameObject.SetActive(true);
        LevelController.witchTransform.gameObject.SetActive(true);
        LevelController.mainMenuShowing = false;
        patchMaker.Init();
        LevelController.playerController.PlayButton();
        GameController.numGamesLaunched++;
        GameController.SaveStats();


        Sound_Manager_Script.instance.PlayMusic(soundsList.gameplayMusic);
        Sound_Manager_Script.instance.StopSound(soundsList.room_portal_loop);
        GameStateManager.instance.SetState(GameStateManager.State.InGame);
        // testLevel turns on test mode and starts a fixed level index in place of the level
        // manager's current one.
        if (!testLevel)
        {
            levelManager.StartLevel(levelManager.currentLevelIndex);
        }
        else
        {
            LevelController.isTestModeEnabled = true;
            levelManager.StartLevel(24);
        }
        MyMenuHandler.instance.menuState = MyMenuHandler.MenuState.Game;
        Destroy(this.gameObject);
    }
    

	/// <summary>
	/// Defers GotoGameMode to the end of the current frame, so it does not run inside Start itself.
	/// </summary>
	IEnumerator StartGoingToGameMode()
	{
        yield return new WaitForEndOfFrame();
        GotoGameMode();
	}
    /// <summary>
    /// Fades the camera's flash quad from clear to white over 0.2 seconds, holds for 0.5 seconds,
    /// then hides it. Renderer.material gives this renderer its own material copy, so the color
    /// change is not shared with other renderers.
    /// </summary>
    IEnumerator WhiteFlash()
    {
        Material mat = whiteFlash.material; 
        whiteFlash.gameObject.SetActive(true);
        float lerpDuration = 0.2f;
        float timeElapsed = 0;
        while (timeElapsed < lerpDuration)
        {
            mat.color = Color.Lerp(Color.clear, Color.white, timeElapsed / lerpDuration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        
        whiteFlash.gameObject.SetActive(false);
    }

    /// <summary>
    /// Coroutines stop when the object is disabled or destroyed, so the quad is hidden here to keep
    /// it from staying on screen mid-flash.
    /// </summary>
    private void OnDisable()
    {
        if(whiteFlash != null)
        {
            
            whiteFlash.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Sent 3.5 seconds after the yb character's fall starts in state 20.
    /// </summary>
    IEnumerator SetYBAnimationFaceForward()
    {
        yield return new WaitForSeconds(3.5f);
        playerAnimator.SetTrigger("faceforwardtrigger");
    }
    /// <summary>
    /// Slides the model root from (0.08, 0.1) to (0.18, 0.18) over about one second, then sets the
    /// end value, since the last loop step can stop short of it. After a one-second wait it sends
    /// the look-up trigger; DelayedPinkLadyRunningtowardsportaltrigger later slides the model back
    /// to zero.
    /// </summary>
    IEnumerator SetPinkLadyAnimationLookup()
    {
        float lerpValue = 0;
        while (lerpValue < 1)
        {
            currentPlayerFBXRoot.localPosition = Vector3.Lerp(new Vector3(0.08f, 0.1f, 0), new Vector3(0.18f, 0.18f, 0), lerpValue);
            lerpValue += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        currentPlayerFBXRoot.localPosition = new Vector3(0.18f, 0.18f, 0);
        yield return new WaitForSeconds(1.0f);
        playerAnimator.SetTrigger("lookuptrigger");
    }

    /// <summary>
    /// The chicken's fall trigger is sent from here 0.2 seconds late, and the chicken goes back to
    /// idle one second after that.
    /// </summary>
    IEnumerator SetHenStartingAnimation()
    {
        yield return new WaitForSeconds(0.20f);
        playerAnimator.SetTrigger("seatfalltrigger");

        yield return new WaitForSeconds(1);
        playerAnimator.SetTrigger("seatfalltoidle");
    }

    /// <summary>
    /// A 0.2 second lead before the chicken's flight trigger.
    /// </summary>
    IEnumerator DelayedHenFlyingtowardsportaltrigger()
    {
        yield return new WaitForSeconds(0.20f);
        playerAnimator.SetTrigger("flyingtowardsportaltrigger");
    }
    /// <summary>
    /// yb starts running 0.1 seconds after state 70 ends and switches to flying one second later,
    /// during the dash of state 90.
    /// </summary>
    IEnumerator DelayedYBRunningtowardsportaltrigger()
    {
        yield return new WaitForSeconds(0.1f);
        playerAnimator.SetTrigger("runningtowardsportaltrigger");
        yield return new WaitForSeconds(1);
        playerAnimator.SetTrigger("runningtoflyingtrigger");
    }

    /// <summary>
    /// After 0.3 seconds this starts the run and moves the model root from the look-up offset back
    /// to zero over about 0.67 seconds (1.5 times speed), then sets it exactly to zero.
    /// </summary>
    IEnumerator DelayedPinkLadyRunningtowardsportaltrigger()
    {
        yield return new WaitForSeconds(0.3f);
        playerAnimator.SetTrigger("runningtowardsportaltrigger");
        float lerpValue = 0;
        while (lerpValue < 1)
        {
            currentPlayerFBXRoot.localPosition = Vector3.Lerp(new Vector3(0.18f, 0.18f, 0), new Vector3(0, 0, 0), lerpValue);
            lerpValue += Time.deltaTime*1.5f;
            yield return new WaitForEndOfFrame();
        }
        currentPlayerFBXRoot.localPosition = new Vector3(0, 0, 0);
        
    }

    /// <summary>
    /// The loop stops once lerpValue reaches 0.6, after about 0.6 seconds, when the model has
    /// covered 60 percent of the way from z -0.25 (z about -0.1); it is then set to zero and
    /// switched to flying.
    /// </summary>
    IEnumerator DelayedButcherRunningtowardsportaltrigger()
    {
        yield return new WaitForSeconds(0.4f);
        playerAnimator.SetTrigger("runningtowardsportaltrigger");
        float lerpValue = 0;
        while (lerpValue < 0.6f)
        {
            currentPlayerFBXRoot.localPosition = Vector3.Lerp(new Vector3(0, 0, -0.25f), new Vector3(0, 0, 0), lerpValue);
            lerpValue += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        currentPlayerFBXRoot.localPosition = new Vector3(0, 0, 0);

        playerAnimator.SetTrigger("runningtoflyingtrigger");
    }

    /// <summary>
    /// Starts the run at 0.4 seconds and switches to flying 0.45 seconds later.
    /// </summary>
    IEnumerator DelayedNitoRunningtowardsportaltrigger()
    {
        yield return new WaitForSeconds(0.4f);
        playerAnimator.SetTrigger("runningtowardsportaltrigger");
        yield return new WaitForSeconds(0.45f);
        playerAnimator.SetTrigger("runningtoflyingtrigger");
    }





}
