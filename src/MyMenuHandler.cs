/*
 * Drives the menu and in-game UI as one scene-wide instance, showing one UI group at a time
 * through currentActiveGroup and remembering one return target in previousActiveGroup. Button
 * handlers play a tap sound, swap group visibility and set menuState, which HandleEscape reads to
 * decide what the back button does. Popups hide the current group, store the prior menuState and a
 * callback, and restore both on close. Level flow goes through scene reloads, and the static
 * Room.sequenceFromStart flag tells the reloaded menu whether to stay on the home screen or hide
 * it at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyMenuHandler : MonoBehaviour
{
    /// <summary>
    /// Tracks which screen the back button acts on; HandleEscape maps each value to a closing
    /// action.
    /// </summary>
    public enum MenuState {
        None,
        Settings,
        Story,
        Credits,
        LevelSelect,
        IAP,
        CharacterSelect,
        Notify,
        Confirm,
        Pause,
        Failure,
        Success,
        Game,
        Home
    }

    /// <summary>
    /// Game opens the pause menu and Pause closes it, Failure and Success reload the home scene,
    /// and None and Home ignore the key.
    /// </summary>
    private void HandleEscape() {
        switch(menuState) {
            case MenuState.None:
            break;
            case MenuState.Settings:
                Back();
            break;
            case MenuState.Story:
                BackstoryBack();
            break;
            case MenuState.Credits:
                CreditsBack();
            break;
            case MenuState.LevelSelect:
                Back();
            break;
            case MenuState.IAP:
                Back();
            break;
            case MenuState.CharacterSelect:
                Back();
            break;
            case MenuState.Notify:
                CloseNotifyPopup();
            break;
            case MenuState.Confirm:
                CloseConfirmPopup();
            break;
            case MenuState.Pause:
                PauseGroupDisable();
                
            break;
            case MenuState.Failure:
                HomeScreen();
            break;
            case MenuState.Success:
                HomeScreen();
            break;
            case MenuState.Game:
                PauseGroupActive();
            break;
            case MenuState.Home:
            break;
        }
    }
    /// <summary>
    /// Set by the first Awake; later copies destroy their own game object, so other scripts reach
    /// the menu through this static field.
    /// </summary>
    public static MyMenuHandler instance;
    public GameObject OptionsGroup;
    public GameObject HUDGroup;
    public GameObject pauseGroup;
    public GameObject mainMenuGroup;
    public GameObject shopGroup;
    public GameObject CreditsGroup;
    public GameObject BackstoryGroup;
    public GameObject resetGameConfirmationPopup;
    public GameObject successGroup;
    public GameObject faliureGroup;
    public GameObject cheatMenuGroup;
    public GameObject levelSelectGroup;
    public GameObject IAPScreen;

    [HideInInspector]
    public GameObject currentActiveGroup;
    /// <summary>
    /// One return slot shared by the Shop, Credits, Backstory, Cheat and IAP screens; opening
    /// another of these overwrites it.
    /// </summary>
    private GameObject previousActiveGroup;
    private bool skipped;
    /// <summary>
    /// Set when the shop is opened from the failure screen, so ShopBack can put menuState back to
    /// Failure.
    /// </summary>
    private bool shopButtonOnDeathScreen;

    public GameObject allElementsInCheatMenu;
    private bool mouseInBounds;

    private float initialWaitTime;

    private LevelManager levelManager;
    private LevelSelectUI levelSelectUI;
    private Room room;
    public Transform notificationBadge;
    public GameObject premiumEditionLabel;

    private SocialManager socialManager;
    
    public GameObject GPGS;
    public GameObject GameCenter;
    public Texture2D GPGSEnabledIcon;

    public Texture2D GPGSDisabledIcon;

    public GameObject NotifyPopup;
    public GameObject confirmPopup;
    private bool uiSocialAuthenticated;

    /// <summary>
    /// Shared by both popups: AcceptConfirmPopup runs it before closing the confirm popup, and
    /// CloseNotifyPopup runs it after hiding the notify popup.
    /// </summary>
    private System.Action confirmPopupCallback;

    /// <summary>
    /// Latched while the back button is down, so one press triggers HandleEscape once; it clears on
    /// button release.
    /// </summary>
    private bool pauseButtonHeld;

    private void Awake() {
        if(instance == null) {
            instance = this;
        } else {
            Debug.LogWarning("There can only be one instance of MyMenuHandler");
            Destroy(gameObject);
        }
        
    }

    private void Start() {
        if(DebugText != null) {
            DebugText.gameObject.SetActive(true);
        }
        OptionsGroup.SetActive(false);
        // Both group slots start on the main menu, so the first back or return action has a valid
        // target before any other screen opens.
        currentActiveGroup = mainMenuGroup;
        previousActiveGroup = mainMenuGroup;
        
        Input_Script.instance.SetCurrentInputScheme();
        
        levelManager = FindObjectOfType<LevelManager>();
        levelSelectUI = FindObjectOfType<LevelSelectUI>();
        room = FindObjectOfType<Room>();
        socialManager = FindObjectOfType<SocialManager>();
       
        // The badge starts hidden; InitNotifications shows it only when unseen characters are
        // counted.
        notificationBadge.gameObject.SetActive(false);
        InitNotifications();

        ActivateMainMenu();
    }

    public UILabel DebugText;

    private void Update()
    {
        // Enter or Space on the home screen acts as the play button, which hides the main menu, so
        // the key fires once. After RestartLevel or NextLevel, sequenceFromStart is false and the
        // home screen is hidden on the first frame.
        if(mainMenuGroup.activeSelf) {
            if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) {
                PlayButton();
            }
            if(!Room.sequenceFromStart) {
                MainMenuDisable();     
            }
        }

        // GetBackButton can stay true over several frames; pauseButtonHeld limits this to one
        // HandleEscape per press.
        if(VRManager.instance.GetBackButton() && !pauseButtonHeld) {
            pauseButtonHeld = true;
            HandleEscape();
        } 

        if(VRManager.instance.GetBackButtonUp()) {
            pauseButtonHeld = false;
        }
        
    }

    public MenuState menuState;
    private MenuState previousMenuState;

    public void SetDebugLog(string txt) {
        if(DebugText != null) {
            DebugText.text = txt;
        }
    }

    public void SafeQuit () {
        DisplayConfirmPopup("Are you sure you want to quit?", SafeQuitCallback);
    }

    void SafeQuitCallback () {
        Application.Quit();
    }

    void DisplayConfirmPopup(string msg, System.Action callback) {
        // Only one prior state is kept; CloseConfirmPopup restores it and resets the slot to None.
        previousMenuState = menuState;
        menuState = MenuState.Confirm;
        confirmPopup.SetActive(true);
        confirmPopup.transform.Find("text").GetComponent<UILabel>().text = msg;
        
        confirmPopupCallback = callback;
        // Hiding the current group leaves the popup as the only visible UI until it is closed.
        currentActiveGroup.SetActive(false);
    }
    
    public void AcceptConfirmPopup() {
        // The callback runs before the popup closes, so SafeQuitCallback quits while the Confirm
        // state is still set.
        if(confirmPopupCallback != null) {
            confirmPopupCallback();
        }
        CloseConfirmPopup();
        currentActiveGroup.SetActive(true);
    }

    public void CloseConfirmPopup() {
        menuState = previousMenuState;
        previousMenuState = MenuState.None;

        confirmPopup.SetActive(false);
        currentActiveGroup.SetActive(true);

        
    }

    void UpdateGPGSStatus() {
        
    }

    void ActivateMainMenu() {
        menuState = MenuState.Home;
        currentActiveGroup = mainMenuGroup;
        mainMenuGroup.SetActive(true);
            // The premium label is shown exactly when GameController.isFullGame is true.
            if(GameController.isFullGame) {
                premiumEditionLabel.SetActive(true);
            } else {
                premiumEditionLabel.SetActive(false);
            }

    }

    public void DisplayNotifyPopup(string msg, System.Action callback = null) {
        previousMenuState = menuState;
        menuState = MenuState.Notify;
        NotifyPopup.SetActive(true);
        NotifyPopup.transform.Find("text").GetComponent<UILabel>().text = msg;
        confirmPopupCallback = callback;
        
        currentActiveGroup.SetActive(false);
    }

    public void CloseNotifyPopup() {
        menuState = previousMenuState;
        previousMenuState = MenuState.None;
        NotifyPopup.SetActive(false);
        // Unlike the confirm popup, the callback runs on close, with menuState already restored; a
        // null callback, the default, is skipped.
        if(confirmPopupCallback != null) {
            confirmPopupCallback();
        }

        currentActiveGroup.SetActive(true);
        
    }

    public void SocialLogIn() {
        
    }

    public void SocialShowAchievements() {
        

    }

    public void SocialShowLeaderboard() {

    }

    public void MainMenuDisable()
    {
        mainMenuGroup.SetActive(false);
    }

    public void Back()
    {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        // Hides whatever group is showing and returns to the home screen with menuState Home;
        // escape uses this for Settings, LevelSelect, IAP and CharacterSelect.
        currentActiveGroup.SetActive(false);
        ActivateMainMenu();
    }

    public void PlayButton()
    {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        MainMenuDisable();
        menuState = MenuState.LevelSelect;
        
        // In test mode the level select is skipped and level index 23 starts at once; otherwise
        // the level select group becomes current.
        if(room.testLevel) {
            levelManager.currentLevelIndex = 23;
            room.StartSequence();
        } else {
            currentActiveGroup = levelSelectGroup;
            levelSelectGroup.SetActive(true);
        }

    }

    public void ShopButton()
    {
        // Must be read before menuState is overwritten with CharacterSelect below.
        shopButtonOnDeathScreen = menuState == MenuState.Failure;
        menuState = MenuState.CharacterSelect;
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        shopGroup.SetActive(true);
        // Shop setup runs as a coroutine, so it can finish after this method returns.
        StartCoroutine(shopGroup.GetComponent<Shop>().ShopInit());
        previousActiveGroup = currentActiveGroup;
        previousActiveGroup.SetActive(false);
        currentActiveGroup = shopGroup;
        ClearNotifications();
    }

    public void ShopBack()
    {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        shopGroup.SetActive(false);
        previousActiveGroup.SetActive(true);
        currentActiveGroup = previousActiveGroup;
        // Only the failure case restores menuState here; otherwise menuState keeps the value
        // ShopButton set.
        if (shopButtonOnDeathScreen) {
            shopButtonOnDeathScreen = false;
            menuState = MenuState.Failure;
        }
    }

    

    public void Options()
    {
        menuState = MenuState.Settings;
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        OptionsGroup.SetActive(true);
        previousActiveGroup = currentActiveGroup;
        previousActiveGroup.SetActive(false);
        currentActiveGroup = OptionsGroup;
        // The sliders are filled from the stored volumes each time Options opens.
        this.transform.Find ("Options/Sound/Slider").GetComponent<UISlider> ().value = GameController.soundVolume;
        this.transform.Find ("Options/Music/Slider").GetComponent<UISlider> ().value = GameController.musicVolume;
    }
    public void OptionsBack()
    {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        OptionsGroup.SetActive(false);
        currentActiveGroup = mainMenuGroup;
        previousActiveGroup = mainMenuGroup;
        ActivateMainMenu();
       
        // Volumes are saved when leaving Options through this method.
        GameController.SaveStats();
    }
    public void PauseGroupActive()
    {
        menuState = MenuState.Pause;
        // menuState is already Pause before this check, so it stays Pause even when the player is
        // dead and no pause screen opens.
        if(GameStateManager.instance.GetState() == GameStateManager.State.Death) { return; }
        
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        // The progress bar is set from LevelController's progress each time the pause screen
        // opens.
        pauseGroup.transform.Find ("Progress/Fill").GetComponent<UI2DSprite>().fillAmount = LevelController.GetProgress();

        if(currentActiveGroup != null) {
           currentActiveGroup.SetActive(false);
        }
        
        pauseGroup.SetActive(true);
        currentActiveGroup = pauseGroup;
        LevelController.PauseGame(true);

    }
    public void PauseGroupDisable()
    {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        pauseGroup.SetActive(false);
        
        // Unpauses the level and makes the HUD the current group; menuState is left as it was.
        LevelController.PauseGame(false);
        
        if(HUDGroup != null) {
            HUDGroup.SetActive(true);
        }
        currentActiveGroup = HUDGroup;
    }

    public void SoundChanged()
	{
		UISlider Soundslider = this.transform.Find ("Options/Sound/Slider").GetComponent<UISlider>();
		LevelController.SoundChanged (Soundslider.value);
    }

	public void MusicChanged()
	{
		UISlider Musicslider = this.transform.Find ("Options/Music/Slider").GetComponent<UISlider>();
		LevelController.MusicChanged (Musicslider.value);
	}

	public void ResetGame()
	{
		print ("Reset Game");
		Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
		resetGameConfirmationPopup.SetActive(true);
	
	}

    public void Credits() {
        menuState = MenuState.Credits;
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        CreditsGroup.SetActive(true);
        previousActiveGroup = currentActiveGroup;
        previousActiveGroup.SetActive(false);
        currentActiveGroup = CreditsGroup;
    }
    public void CreditsBack() {
        // Returns to the Settings state and shows again the group that Credits stored in
        // previousActiveGroup.
        menuState = MenuState.Settings;
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        CreditsGroup.SetActive(false);
        previousActiveGroup.SetActive(true);
        currentActiveGroup = previousActiveGroup;
    }
    public void Backstory() {
        menuState = MenuState.Story;
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        BackstoryGroup.SetActive(true);
        previousActiveGroup = currentActiveGroup;
        previousActiveGroup.SetActive(false);
        currentActiveGroup = BackstoryGroup;
    }
    public void BackstoryBack() {
        menuState = MenuState.Settings;
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        BackstoryGroup.SetActive(false);
        previousActiveGroup.SetActive(true);
        currentActiveGroup = previousActiveGroup;
    }

    public void CheatMenu() {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        cheatMenuGroup.SetActive(true);
        previousActiveGroup = currentActiveGroup;
        previousActiveGroup.SetActive(false);
        currentActiveGroup = cheatMenuGroup;

    }
    public void CheatMenuBack() {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        cheatMenuGroup.SetActive(false);
        currentActiveGroup = mainMenuGroup;
        previousActiveGroup = mainMenuGroup;
        ActivateMainMenu();
    }

    public void CheatFullGame() {
        GameController.GetSuperRich();
    }
    public void CheatReset() {
        GameController.ResetStars();
    }
    public void CheatModeCheckbox(GameObject checkboxGO) {
        // One toggle value both shows the cheat controls and sets the global cheat flag.
        allElementsInCheatMenu.SetActive(checkboxGO.GetComponent<UIToggle>().value);
        GameController.cheatMode = (checkboxGO.GetComponent<UIToggle>().value);
    }
    public void PatchNumberChanged(GameObject slideGO) {
        int v = SliderToIntValue(slideGO.GetComponent<UISlider>());
        slideGO.transform.parent.Find("number").GetComponent<UILabel>().text = "" + (v);
        GameController.cheatPatchNumber = v;
    }
    public void SplineNumberChanged(GameObject slideGO) {
        int v = SliderToIntValue(slideGO.GetComponent<UISlider>());
        // Values outside 1 to 3 leave the label unchanged but are still stored.
        if (v == 1) {
            slideGO.transform.parent.Find("number").GetComponent<UILabel>().text = "EASY";
        } else if (v == 2) {
            slideGO.transform.parent.Find("number").GetComponent<UILabel>().text = "MEDIUM";
        } else if (v == 3) {
            slideGO.transform.parent.Find("number").GetComponent<UILabel>().text = "HARD";
        }
        GameController.cheatSplineNumber = v;
    }
    int SliderToIntValue(UISlider mySlider)
    {
        // Maps a 0 to 1 slider value to a whole step from 1 to numberOfSteps. With 3 steps and
        // value 0.5: 2 intervals, 0.5 × 2 = 1, plus 1 gives 2, shown as MEDIUM.
        int actualNumberOfSteps = mySlider.numberOfSteps - 1;
        return Mathf.RoundToInt((mySlider.value) * actualNumberOfSteps) + 1;  // add one so the minimum value is 1
    }

    public void SuccessGroupActivate(int totalStars, int starsCollected) {
        menuState = MenuState.Success;
        // The group becomes current here but is shown by the coroutine, which also fills its
        // title, message and stars.
        currentActiveGroup = successGroup;
        StartCoroutine(SuccessGroupStarAnimation(totalStars, starsCollected));
    }

    IEnumerator SuccessGroupStarAnimation(int totalStars, int starsCollected) {
        Sound_Manager_Script.instance.PlayMusic(soundsList.SuccessMusic);
        Sound_Manager_Script.instance.PlaySound(soundsList.success_mission_pt2, false);

        successGroup.SetActive(true);
        // The success panel fades in with no delay, while the failure panel waits 1.5 seconds.
        StartCoroutine(FadePanel(successGroup.GetComponent<UIPanel>(), true, 0));

        successGroup.transform.Find("Title/text").GetComponent<UILabel>().text = "LEVEL " + (LevelManager.instance.currentLevelIndex + 1).ToString();

        // && binds tighter than ||, so index 23 always hides the next-level button, while index 5
        // hides it only without the full game.
        if(LevelManager.instance.currentLevelIndex == 23 || LevelManager.instance.currentLevelIndex == 5 && !GameController.isFullGame) {
            successGroup.transform.Find("NextLevel").gameObject.SetActive(false);
            UILabel m = successGroup.transform.Find("Message").GetComponent<UILabel>();
            if(LevelManager.instance.currentLevelIndex == 23) {
                m.text = "MORE LEVELS COMING SOON!";
            } else {
                m.text = "BUY FULL GAME TO PLAY MORE LEVELS";
            }
            m.gameObject.SetActive(true);
        } 

        int i = 0;
        UILabel starPcUILabel = successGroup.transform.Find ("StarsPC").GetComponent<UILabel> ();

        GameObject s1 = successGroup.transform.Find ("StarsCollected/StarOne").gameObject;
        GameObject s2 = successGroup.transform.Find ("StarsCollected/StarTwo").gameObject;
        GameObject s3 = successGroup.transform.Find ("StarsCollected/StarThree").gameObject;
        s1.SetActive(false);
        s2.SetActive(false);
        s3.SetActive(false);
        bool s1Activated = false;
        bool s2Activated = false;
        bool s3Activated = false;

        // Counts i from 0 through starsCollected inclusive, raising the label by 1/totalStars
        // every 0.01 seconds. Example: 7 of 10 stars shows 0% to 70%; star one appears at 40%, the
        // first value over 30, star two at 70%, and star three not at all.
        while (i <= starsCollected) {
            float pc = Mathf.RoundToInt((float)i / totalStars * 100);
            // Keeps the shown percentage within 0 to 100.
            pc = Mathf.Clamp(pc, 0, 100);
            starPcUILabel.text = pc.ToString() + "%";
            
            i++;
            if(pc > 30 && !s1Activated) {
                s1.SetActive(true);
                s1Activated = true;
            }
            if(pc > 60 && !s2Activated) {
                s2.SetActive(true);
                s2Activated = true;
            }
            if(pc >= 90 && !s3Activated) {
                s3.SetActive(true);
                s3Activated = true;
            }
            
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void RestartLevel() {
        Sound_Manager_Script.instance.SetGameplayMusicTime();
        // false makes the reloaded scene hide the home screen on its first Update.
        Room.sequenceFromStart = false;
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);

        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void HomeScreen() {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        GameStateManager.instance.SetState(GameStateManager.State.Menu);
        // true keeps the home screen up after scene 0 loads.
        Room.sequenceFromStart = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void NextLevel() {
        Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        // Raises the level index, marks the game state InGame and reloads the current scene
        // without the home screen.
        LevelManager.instance.currentLevelIndex++;
        GameStateManager.instance.SetState(GameStateManager.State.InGame);
        Room.sequenceFromStart = false;

        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        
    }

    public void FaliureGroupActivate(float distance) {
        menuState = MenuState.Failure;
        currentActiveGroup = faliureGroup;
        faliureGroup.SetActive(true);
        // Passing true lets GetComponentInChildren find Continue even on an inactive child.
        faliureGroup.GetComponentInChildren<Continue>(true).Init();
        StartCoroutine(FadePanel(faliureGroup.GetComponent<UIPanel>(), true, 1.5f));
        faliureGroup.transform.Find("Title/text").GetComponent<UILabel>().text = "LEVEL " + (LevelManager.instance.currentLevelIndex + 1).ToString();
        // A negative distance hides the progress bar; otherwise the fill is the fraction of the
        // current level's length, so 150 of 300 gives 0.5.
        if(distance < 0) {
            faliureGroup.transform.Find("LevelProgress").gameObject.SetActive(false);
        } else {
            float levelDistancePc = (distance / levelManager.levels[levelManager.currentLevelIndex].distance);
            faliureGroup.transform.Find("LevelProgress/DistanceCompleted").GetComponent<UI2DSprite>().fillAmount = levelDistancePc;
        }
    }

    public void SelectLevel(GameObject go) {
            Sound_Manager_Script.instance.PlaySound (soundsList.buttonTap, false);
        // The button's object name must be the level index as an integer, since int.Parse throws
        // otherwise. The level starts only if it is unlocked, with currentLevel at least the
        // index, and either the full game is owned or the index is below 6.
        int s = int.Parse(go.name);
        if(GameController.currentLevel >= s) {
            if(GameController.isFullGame || s < 6) {
                menuState = MenuState.None;
                currentActiveGroup.SetActive(false);
                // No group is current while the level runs; PauseGroupActive checks for null
                // before hiding one.
                currentActiveGroup = null;
                levelManager.currentLevelIndex = s;
                room.StartSequence();
            } 
        } 
    }

    void InitNotifications() {
        if(GameController.unseenCharacters > 0) {
            if(!notificationBadge.gameObject.activeSelf) {
                notificationBadge.gameObject.SetActive(true);
            }
            notificationBadge.Find("Label").GetComponent<UILabel>().text = GameController.unseenCharacters.ToString();
        }
    }

    void ClearNotifications() {
        // Clears and saves the count only when it is positive, so opening the shop with nothing
        // unseen does not save.
        if(GameController.unseenCharacters > 0) {
            GameController.unseenCharacters = 0;
            GameController.SaveStore();
            notificationBadge.gameObject.SetActive(false);
        }
    }


    public void ActivateIAPScreen() {
        menuState = MenuState.IAP;
        // IAP hides the current group before storing it; escape from IAP goes through Back, which
        // returns to the home screen rather than to this stored group.
        currentActiveGroup.SetActive(false);
        IAPScreen.SetActive(true);
        previousActiveGroup = currentActiveGroup;
        currentActiveGroup = IAPScreen;
    }

    IEnumerator FadePanel(UIPanel uiPanel, bool fadeIn = true, float delay = 0) {
        // Alpha drops to 0 before the delay, so the panel stays hidden during it, then changes
        // linearly over 1.5 seconds of frame time.
        uiPanel.alpha = 0;
        yield return new WaitForSeconds(delay);
        float lerpDuration = 1.5f;
        float timeElapsed = 0;
        while (timeElapsed < lerpDuration)
        {
            if(fadeIn) {
                uiPanel.alpha = (timeElapsed / lerpDuration);
            } else {
                uiPanel.alpha = (1 - (timeElapsed / lerpDuration));
            }

            timeElapsed += Time.deltaTime;

            yield return null;
        }
    }
}
