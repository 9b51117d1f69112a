/*
 * Runs one level session. Start resets the static run state, because statics outlive the scene
 * reloads that GotoMainMenu, RestartLevel and NextLevel trigger. It then caches the player, camera
 * rig and witch, and spawns the chosen character model. Other scripts reach this state and the
 * static methods without an instance. A death goes through Died into LevelFinished, which scores
 * the run and saves it. ContinueGame clears gameOver, and the counters starsAddedToTotals and
 * distanceAddedToTotals keep a second LevelFinished from counting the same stars or distance
 * twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    public static float timeScale = 1f;
    /// <summary>
    /// Price checked by ShouldDisplayContinueWithStars; Start sets it back to 100 on every load.
    /// </summary>
    public static int starsToPay = 100;

    public static bool mainMenuShowing = true;
    public GameObject roomGroup;
    public GameObject witchGroup;
    public static PlayerController playerController;
	public static Input_Script playerInputScript;
	public static CameraFollow cameraFollowScript;
	public static Transform playerTransform;
    public static Transform witchTransform;
	public static bool gamePaused = false;
	public static bool gameOver = false;
	public GameObject collectedParticlePrefab;
	public static int starsCollected = 0;
	public static float distanceTravelled = 0f;
	public static int totalScore = 0;
    public static float previousPatchesTotalDistance = 0;
    public static bool loadedFromMenu = false;
	public static float maxDistanceFromCenter = 4f;
    public static Transform cameraTransform;
	public static float difficultyFactor = 0f;
	public static CharacterType currentCharacter;
    public static bool missionCompleteSequencePlaying = false;

    public GameObject[] characters;
    public static PlayerCharacter selectedCharacter;
    public Transform currentPlayerFBXRoot;
    public static bool newHighscore;
    // What this run has already added to the saved totals, so a death after a continue adds only
    // the rest.
    static int starsAddedToTotals;
    static int distanceAddedToTotals;

    /// <summary>
    /// Every static is reassigned here, since a scene reload keeps static values. playerTransform
    /// must be found before SetCurrentSelectedCharacter, which parents the model under its "visual"
    /// child.
    /// </summary>
    void Start()
    {
        roomGroup.SetActive(true);
        witchGroup.SetActive(true);

        Application.targetFrameRate = 60;

        mainMenuShowing = true;
        newHighscore = false; 
        timeScale = 1f;
        difficultyFactor = 0f;
        starsToPay = 100;
        starsCollected = 0;
        distanceTravelled = 0f;
        totalScore = 0;
        starsAddedToTotals = 0;
        distanceAddedToTotals = 0;
        previousPatchesTotalDistance = 0f;
        missionCompleteSequencePlaying = false;
        isTutorialEnabled = false;
        loadedFromMenu = false;
        // True only when an object named "GameController" exists in the loaded scene.
        if (GameObject.Find("GameController"))
        {
            loadedFromMenu = true;            
        }
        playerTransform = GameObject.Find("Player").transform;
		playerController = playerTransform.GetComponent<PlayerController> ();
		playerInputScript = playerTransform.GetComponent<Input_Script> ();
        // CameraFollow sits on the main camera's parent, so the parent is cached as the camera
        // rig.
        cameraTransform = Camera.main.transform.parent;
        cameraFollowScript = cameraTransform.GetComponent<CameraFollow>();
        witchTransform = GameObject.Find("WitchGroup").transform;
        SetCurrentSelectedCharacter();
        // Plain assignment replaces any handler left by the previous scene's instance, so one
        // revive runs one handler.
        PlayerController.onRevive = OnReviveEventHandler;
        Destroy(GameObject.Find("Patches"));
        camFollow = FindObjectOfType<CameraFollow>();
        elementGenerator = FindObjectOfType<ElementsGenerator>();
        levelManager = FindObjectOfType<LevelManager>();
        gameOver = false;
    }

    private void OnReviveEventHandler()
    {
        StartCoroutine(ResetWaterCollisionListeners());
        HUDDisplayer.instance.HudSetActive(true);
    }

    /// <summary>
    /// Waits two seconds after a revive, then calls Reset on every WaterCollisionListener in the
    /// scene.
    /// </summary>
    IEnumerator ResetWaterCollisionListeners()
    {
        yield return new WaitForSeconds(2);
        WaterCollisionListener[] waterListeners = FindObjectsOfType<WaterCollisionListener>();
        foreach(WaterCollisionListener wl in waterListeners)
        {
            wl.Reset();
        }
    }

    /// <summary>
    /// Removes the current model, then clones the prefab at GameController.selectedCharacter. That
    /// index must be within characters.
    /// </summary>
    public void SetCurrentSelectedCharacter()
    {

        if (currentPlayerFBXRoot)
        {
            Destroy(currentPlayerFBXRoot.gameObject);
        }

        int index = GameController.selectedCharacter;

		Vector3 pos = characters[index].transform.localPosition;
		Vector3 rot = characters[index].transform.localEulerAngles;
		Vector3 sca = characters[index].transform.localScale;
        currentPlayerFBXRoot = Instantiate(characters[index]).transform;
        // Setting parent keeps the world pose and changes the local values. The prefab's own local
        // position, rotation and scale are copied back so the model sits under "visual" as
        // authored.
        currentPlayerFBXRoot.parent = playerTransform.Find("visual");
        currentPlayerFBXRoot.localPosition = pos;
        currentPlayerFBXRoot.localEulerAngles = rot;
        currentPlayerFBXRoot.localScale = sca;

        selectedCharacter = currentPlayerFBXRoot.GetComponent<PlayerCharacter>();
    }

    public void GotoMainMenu()
    {
        GameStateManager.instance.SetState(GameStateManager.State.Menu);
        // The menu path sets sequenceFromStart to true and the restart path sets it to false. Both
        // then reload the active scene.
        Room.sequenceFromStart = true;
        
        Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void RestartLevel()
    {
        GameStateManager.instance.SetState(GameStateManager.State.InGame);
        Sound_Manager_Script.instance.SetGameplayMusicTime();
        Room.sequenceFromStart = false;
        Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void NextLevel()
    {
        Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// LevelFinished runs after the death state, sounds and failure menu are set up. The menu is
    /// shown the distance before any save.
    /// </summary>
    public void Died()
    {
        GameStateManager.instance.SetState(GameStateManager.State.Death);

        HUDDisplayer.instance.HudSetActive(false);
        gameOver = true;
        Sound_Manager_Script.instance.PlaySoundForSomeTimeThenFade(soundsList.onDeath, 2);
        Sound_Manager_Script.instance.FadeVolumeTo(soundsList.gameplayMusic, 0.3f);
        MyMenuHandler.instance.FaliureGroupActivate(distanceTravelled);
        camFollow.SetCamState(CameraState.Recenter);
        LevelFinished();
    }

    /// <summary>
    /// Adds the run's stars and distance to the totals; a second call in the same run, after a
    /// continue, adds only what was gained since the first.
    /// </summary>
    public static void LevelFinished()
    {
        gameOver = true;
        CalculateScore();
        // The stored highscore rises on any better score, but newHighscore is set only when it
        // also exceeds minHighscoretoDisplay.
        if (totalScore > GameController.highscore)
        {
            GameController.highscore = totalScore;
            if(GameController.highscore > GameController.minHighscoretoDisplay)
            {
                newHighscore = true;
            }
        }
		// Adds only the gain since the last call. With 12 stars at the first death, 12 is added.
		// After a continue, a death at 20 stars adds 8.
		GameController.totalStars += starsCollected - starsAddedToTotals;
        // Distance is truncated before adding. Example: 150.7 gives 150.
        GameController.totalDistance += (int)distanceTravelled - distanceAddedToTotals;
        starsAddedToTotals = starsCollected;
        distanceAddedToTotals = (int)distanceTravelled;
		GameController.LevelFailed ();
        GameController.SavePrefs();
    }

    public static void CalculateScore()
    {        
        // Each star is worth 10 and each whole unit of distance is worth 1. With 12 stars and
        // 150.7 distance, the score is 120 + 150 = 270.
        totalScore = starsCollected * 10 + ((int)distanceTravelled);
    }

	/// <summary>
	/// Pausing lowers gameplay music to 0.3 volume and resuming sets it back to 1.
	/// </summary>
	public static void PauseGame(bool paused){
        gamePaused = paused;

        if (paused)
        {
            GameStateManager.instance.SetState(GameStateManager.State.Pause);
            Sound_Manager_Script.instance.FadeVolumeTo(soundsList.gameplayMusic, 0.3f);
        }
        else
        {
            GameStateManager.instance.SetState(GameStateManager.State.InGame);
            Sound_Manager_Script.instance.FadeVolumeTo(soundsList.gameplayMusic, 1f);
        }
	}

	/// <summary>
	/// Reviving clears gameOver; the totals already added by LevelFinished are kept, and a later
	/// death adds only the rest.
	/// </summary>
	public static void ContinueGame(){
        GameStateManager.instance.SetState(GameStateManager.State.InGame);
        gameOver = false;
		playerController.ContinueGame ();
	}

	public static bool VideoAdAvailable(){
        return GameController.cheatMode;
	}
	public static bool ShouldDisplayContinueWithStars(){
		// True when the saved star total is at least starsToPay, which is 100 after Start.
		return GameController.totalStars >= starsToPay;
	}

    public static void SoundChanged(float value)
    {
        GameController.soundVolume = value;
        Sound_Manager_Script.instance.SoundVolumeChanged(GameController.soundVolume);
    }

    public static void MusicChanged(float value)
    {
        GameController.musicVolume = value;
        Sound_Manager_Script.instance.MusicVolumeChanged(GameController.musicVolume);
    }

    /// <summary>
    /// Start resets only isTutorialEnabled; the other flags keep whatever value they last had.
    /// </summary>
    public static bool isTutorialEnabled;
    public static bool isTestModeEnabled;
    public static bool isBalloonAllowed;
    public static bool isStarsAllowed;
    public static bool isTimewarperAllowed;
    public static bool isLaserAllowed;
    public static bool isBirdsAllowed;

    private CameraFollow camFollow;
    private ElementsGenerator elementGenerator;
    private LevelManager levelManager;
    /// <summary>
    /// Handles the end of a level. With the tutorial on and unfinished, it shows the failure menu
    /// with -1 as the distance and plays transition music. Otherwise it reports the level's total
    /// stars and the collected stars as a success. In every branch, input is disabled, the player
    /// is recentered and the state becomes Death. elementGenerator and levelManager come from
    /// Start.
    /// </summary>
    public void StartEndSeq()
    {
        if (isTutorialEnabled)
        {
            // With the tutorial enabled, a TutorialGvr must exist in the scene, or the isComplete
            // check has nothing to read.
            TutorialGvr tutorial = FindObjectOfType<TutorialGvr>();
            if (!tutorial.isComplete)
            {
                tutorial.EndTutorial(false);
                MyMenuHandler.instance.FaliureGroupActivate(-1f);
                Sound_Manager_Script.instance.PlayMusic(soundsList.transitionMusic);
            }
            
            else
            {
                Sound_Manager_Script.instance.PlaySound(soundsList.firework);
                MyMenuHandler.instance.SuccessGroupActivate(elementGenerator.totalStars, starsCollected);
                GameController.LevelComplete(levelManager.currentLevelIndex, elementGenerator.totalStars, starsCollected);
            }  
        }
        else
        {
            Sound_Manager_Script.instance.PlaySound(soundsList.firework);
            MyMenuHandler.instance.SuccessGroupActivate(elementGenerator.totalStars, starsCollected);
            GameController.LevelComplete(levelManager.currentLevelIndex, elementGenerator.totalStars, starsCollected);
        }        
        playerInputScript.enabled = false;
        playerController.RecenterOnSpline();
        GameStateManager.instance.SetState(GameStateManager.State.Death);
    }

    public static float GetProgress()
    {
        // Progress is the share of the current level's length travelled. Example: 250 of 1000
        // gives 0.25. It is not clamped, so it passes 1 past the end. A level length of 0 gives an
        // infinite or NaN result.
        float dist = LevelManager.instance.levels[LevelManager.instance.currentLevelIndex].distance;
        return distanceTravelled / dist;
    }
}

public static class myExtensions
{
    /// <summary>
    /// Puts the transform at its parent's origin, with no rotation and unit scale.
    /// </summary>
    public static void ResetLocalTransform (this Transform transform) {
         transform.localPosition = Vector3.zero;
         transform.localRotation = Quaternion.identity;
         transform.localScale = Vector3.one;
     }
}
