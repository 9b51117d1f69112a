// Saved progress, main menu and settings, level select, daily bonus, full-game screen,
// cheat menu; and the rules of the save records, SelectLevel and the daily bonus streak.
using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Every PlayerPrefs key the first start must write; the first test checks each one exists
    /// after three frames.
    /// </summary>
    static readonly string[] SaveKeys = { "StoreIsCharacterBought", "StoreIsCharacterRented", "StoreDeathCountPerLevel",
        "StoreStarsScoredInLevel", "StoreCharacterRentedTime", "StoreIsWorldBought", "StorePowerupLevels", "Store",
        "CurrentLevel", "Stats", "PUCollected", "DailyBonus", "AudioValues", "Achievements", "FirstLaunch" };

    static MyMenuHandler Menu { get { return MyMenuHandler.instance; } }
    /// <summary>
    /// Records are stored through GameController.Encrypt, so they are read back as plain
    /// bar-separated text through Decrypt.
    /// </summary>
    static string Record(string key) { return GameController.Decrypt(PlayerPrefs.GetString(key)); }
    static GameObject Child(GameObject parent, string path) { return parent.transform.Find(path).gameObject; }

    [Fact]
    public void FirstStartWritesEverySaveKeyAndASecondStartRestoresProgress()
    {
        Run("frames 3");
        Assert.All(SaveKeys, k => Assert.True(PlayerPrefs.HasKey(k), k));
        // The selected default character, 0, is the one owned.
        Assert.StartsWith("True|False|False|", Record("StoreIsCharacterBought"));
        // The cheat unlocks every level and sets the full game. Options then set sound to 0.3 and
        // music to 0.6, and leaving Options saves them. The second Start reuses the same prefs
        // file, so it must restore all of this.
        Run("call Menus CheatMenu", "call Menus CheatFullGame", "call Menus CheatMenuBack",
            "call Menus Options", "call Menus/Options/Sound/Slider set_value 0.3", "call Menus SoundChanged",
            "call Menus/Options/Music/Slider set_value 0.6", "call Menus MusicChanged", "call Menus OptionsBack");
        Start();
        Run("frames 3");
        Assert.Equal(23, GameController.currentLevel);
        // 72 is three stars on each of 24 levels, which is what CheatFullGame gives every level.
        Assert.Equal(72, GameController.GetTotalStars());
        Assert.True(GameController.isFullGame);
        Assert.Equal(0.3f, GameController.soundVolume, 3);
        Assert.Equal(0.6f, GameController.musicVolume, 3);
        Assert.True(Find<MyMenuHandler>("Menus").premiumEditionLabel.activeSelf);
    }

    [Fact]
    public void SaveRecordsAreBase64BarListsReadBackAndAnAbsentKeyKeepsItsDefault()
    {
        // Stats is joined in the order stars, distance, games launched, revived, highscore. The
        // power-up record puts a bar after every entry, so its four levels end in a trailing bar.
        GameController.totalStars = 12; GameController.totalDistance = 340; GameController.numGamesLaunched = 5;
        GameController.numRevived = 1; GameController.highscore = 900; GameController.soundVolume = 0.5f;
        GameController.powerupLevels[2] = 4; GameController.isWorldBought[1] = true;
        GameController.SavePrefs();
        Assert.Equal("12|340|5|1|900", Record("Stats"));
        Assert.Equal("0|0|4|0|", Record("StorePowerupLevels"));
        // Two keys are deleted before restarting to check defaults. The absent AudioValues gives a
        // sound volume of 1 and is written back as "1|1". World 1 was saved as bought, yet it
        // reads false once StoreIsWorldBought is gone. No frame runs after Start, so these values
        // are already loaded by Start itself.
        PlayerPrefs.DeleteKey("AudioValues");
        PlayerPrefs.DeleteKey("StoreIsWorldBought");
        PlayerPrefs.Save();
        Start();
        Assert.Equal(12, GameController.totalStars);
        Assert.Equal(900, GameController.highscore);
        Assert.Equal(4, GameController.powerupLevels[2]);
        Assert.Equal(1f, GameController.soundVolume);
        Assert.False(GameController.isWorldBought[1]);
        Assert.Equal("1|1", Record("AudioValues"));
    }

    [Fact]
    public void MainMenuOpensLevelSelectAndOptionsSetSavesAndShowTheVolumes()
    {
        Run("frames 3");
        Assert.Contains("menu=Home", Status());
        // Return opens level select from home. After going back, Space opens it too.
        Run("key Return");
        Assert.Contains("menu=LevelSelect", Status());
        Assert.True(Menu.levelSelectGroup.activeSelf);
        Run("back", "key Space");
        Assert.Contains("menu=LevelSelect", Status());
        // The slider is moved first and its handler is called after, as the UI would. The new
        // volume must reach both GameController and the button-tap audio source.
        Run("back", "call Menus Options", "call Menus/Options/Sound/Slider set_value 0.25", "call Menus SoundChanged");
        Assert.Equal(0.25f, GameController.soundVolume);
        Assert.Equal(0.25f, Sound_Manager_Script.instance.GetComponents<AudioSource>()[(int)soundsList.buttonTap].volume, 3);
        Run("call Menus Credits");
        Assert.Contains("menu=Credits", Status());
        // Back from Credits returns to Settings, not to Home.
        Run("back");
        Assert.Contains("menu=Settings", Status());
        Assert.True(Menu.OptionsGroup.activeSelf);
        Run("call Menus Backstory", "call Menus BackstoryBack", "call Menus OptionsBack");
        Assert.Contains("menu=Home", Status());
        // Leaving Options saved the sound volume of 0.25 with music left at its default of 1, and
        // reopening Options shows the saved value on the slider.
        Assert.Equal("0.25|1", Record("AudioValues"));
        Run("call Menus Options");
        Assert.Equal(0.25f, Find<UISlider>("Menus/Options/Sound/Slider").value);
        Run("back");
        Assert.Contains("menu=Home", Status());
        Assert.True(Menu.mainMenuGroup.activeSelf);
    }

    [Fact]
    public void ConfirmPopupRunsItsCallbackOnAcceptOnlyAndNotifyPopupOnEveryClose()
    {
        // SafeQuit opens a confirm popup over a hidden main menu. Back dismisses it without
        // running its callback, so no quit is requested.
        Run("frames 3", "call Menus SafeQuit");
        Assert.Contains("menu=Confirm", Status());
        Assert.False(Menu.mainMenuGroup.activeSelf);
        Run("back");
        Assert.Contains("menu=Home", Status());
        Assert.True(Menu.mainMenuGroup.activeSelf);
        Assert.False(Application.quitRequested);
        int closed = 0;
        // The notify popup runs its callback both when closed with back and when closed through
        // CloseNotifyPopup, so the count reaches 2.
        Menu.DisplayNotifyPopup("note", () => closed++);
        Assert.Equal("note", Child(Menu.NotifyPopup, "text").GetComponent<UILabel>().text);
        Run("back");
        Menu.DisplayNotifyPopup("again", () => closed++);
        Run("call Menus CloseNotifyPopup");
        Assert.Equal(2, closed);
        // Only AcceptConfirmPopup runs the quit callback that SafeQuit supplied.
        Run("call Menus SafeQuit", "call Menus AcceptConfirmPopup");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LevelSelectShowsStarsAndLocksAndStartsOnlyAnUnlockedLevel()
    {
        // A current level of 2 unlocks buttons 0 to 2. Button 0 shows three stars, button 1 shows
        // one, and button 2 shows none. Button 3 has its lock shown and its label hidden.
        GameController.currentLevel = 2;
        GameController.starsScoredInLevel[0] = 3;
        GameController.starsScoredInLevel[1] = 1;
        Run("frames 3", "key Return");
        GameObject select = Menu.levelSelectGroup;
        Assert.True(Child(select, "0/Star/StarThree").activeSelf);
        Assert.True(Child(select, "1/Star/StarOne").activeSelf);
        Assert.False(Child(select, "1/Star/StarTwo").activeSelf);
        Assert.False(Child(select, "2/Star/StarOne").activeSelf);
        Assert.False(Child(select, "2/Lock").activeSelf);
        Assert.True(Child(select, "3/Lock").activeSelf);
        Assert.False(Child(select, "3/Label").activeSelf);
        // The locked button 3 is refused and the menu stays. Button 1 starts what the status calls
        // level=2, because the status numbers levels one above the button index.
        Run("call Menus SelectLevel Menus/LevelSelect/3");
        Assert.Contains("menu=LevelSelect", Status());
        Run("call Menus SelectLevel Menus/LevelSelect/1", "frames 2");
        Assert.Contains("menu=None level=2", Status());
        Assert.False(select.activeSelf);
    }

    [Fact]
    public void WithoutTheFullGameOnlyTheFirstSixLevelsStart()
    {
        // Button 6 is the seventh level. Although level 10 is reached, it is refused without the
        // full game, and the status keeps level=1. With isFullGame set, the same button starts
        // level 7.
        GameController.currentLevel = 10;
        Run("frames 3", "key Return", "call Menus SelectLevel Menus/LevelSelect/6");
        Assert.Contains("menu=LevelSelect level=1", Status());
        GameController.isFullGame = true;
        Run("call Menus SelectLevel Menus/LevelSelect/6");
        Assert.Contains("menu=None level=7", Status());
    }

    // Saves the daily bonus record (last visit `gap` days ago), starts again and gives the streak day and collected flag.
    (int, bool) Streak(int today, int gap, int day, bool collected)
    {
        // The record is "day|streak index|collected", with the last visit written as `gap` days
        // before today.
        PlayerPrefs.SetString("DailyBonus", GameController.Encrypt((today - gap) + "|" + day + "|" + collected));
        PlayerPrefs.Save();
        Start();
        Run("frames 1");
        // Whatever the record held, a start stamps today as the last bonus day.
        Assert.Equal(today, GameController.lastDailyBonusDay);
        return (GameController.dailyBonusDayIndex, GameController.dailyBonusTodayGiven);
    }

    [Fact]
    public void DailyBonusStreakCountsDaysSinceTheLastVisit()
    {
        Run("frames 1");
        int today = GameController.lastDailyBonusDay;
        // Today is counted in whole days since a fixed day.
        Assert.Equal((DateTime.Now - new DateTime(2016, 1, 1)).Days, today);
        // A gap of 0 keeps the record, and no bonus is due today. A gap of 1 after a collected day
        // 2 moves on to day 3, uncollected, with the bonus due. A gap of 1 after an uncollected
        // day resets to 1, and so does a gap of 3. A collected day 5 stays at 5 after a gap of 1.
        Assert.Equal((3, true), Streak(today, 0, 3, true));
        Assert.False(DailyBonus.giveDailyBonusToday);
        Assert.Equal((3, false), Streak(today, 1, 2, true));
        Assert.True(DailyBonus.giveDailyBonusToday);
        Assert.Equal((1, false), Streak(today, 1, 2, false));
        Assert.Equal((1, false), Streak(today, 3, 4, true));
        Assert.Equal((5, false), Streak(today, 1, 5, true));
    }

    [Fact]
    public void DailyBonusScreenShowsTicksTodayTheNextRewardAndTheTimeLeft()
    {
        Run("frames 1");
        // Yesterday was day 4 and collected, so today is day 5. Ticks show through day 4, Today
        // marks day 5, and the next reward shows "???" with an hh:mm:ss countdown.
        PlayerPrefs.SetString("DailyBonus", GameController.Encrypt((GameController.lastDailyBonusDay - 1) + "|4|True"));
        PlayerPrefs.Save();
        Start();
        Run("frames 1", "call Menus/MainMenu/DailyBonus Init", "frames 1");
        Func<string, UILabel> label = p => Find<UILabel>("Menus/MainMenu/DailyBonus/" + p);
        Func<string, float> alpha = p => Find<UITexture>("Menus/MainMenu/DailyBonus/" + p).color.a;
        Assert.Equal("500", label("DayGroup1/Stars").text);
        Assert.Equal(1f, alpha("DayGroup4/Tick"));
        Assert.Equal(0f, alpha("DayGroup5/Tick"));
        Assert.Equal(1f, label("DayGroup5/Today").color.a);
        Assert.Equal(0f, label("DayGroup4/Today").color.a);
        Assert.Equal("???", label("NextGroup/Stars").text);
        Assert.Equal("Time left to collect your reward", label("NextGroup/NextBonus").text);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", label("NextGroup/Time").text);
        Assert.True(GameObject.Find("Menus/MainMenu/DailyBonus/NextGroup/Bags/Bag5") != null);
    }

    [Fact]
    public void FullGameScreenOpensInsteadOfSelectingAndUnlocksNothingWithoutAStore()
    {
        // Choosing the character from the shop opens the full-game purchase screen instead of
        // selecting it. With no store initialised, the price label reads "BUY", and the selected
        // character stays 0.
        Run("frames 3", "call Menus ShopButton", "frames 2", "call Menus/Shop ScrollRight", "call Menus/Shop CharacterSelectButton", "frames 1");
        Assert.Contains("menu=IAP", Status());
        Assert.False(Purchaser.IsInitialized());
        Assert.Equal("BUY", Find<UILabel>("Menus/FullGame/Content/Price").text);
        Assert.Equal(0, GameController.selectedCharacter);
        PurchasePopUpUI iap = Find<PurchasePopUpUI>("Menus/FullGame");
        // Each toggle moves the video player between the large and the small parent.
        Run("call Menus/FullGame ToggleScreenSize");
        Assert.Equal(iap.maxPlayerSize, iap.videoPlayer.transform.parent);
        Run("call Menus/FullGame ToggleScreenSize");
        Assert.Equal(iap.minPlayerSize, iap.videoPlayer.transform.parent);
        // Hide closes the screen, makes level select the active group again and unlocks nothing.
        Run("call Menus/FullGame Hide");
        Assert.False(iap.gameObject.activeSelf);
        Assert.Same(Menu.levelSelectGroup, Menu.currentActiveGroup);
        Assert.True(Menu.levelSelectGroup.activeSelf);
        Assert.False(GameController.isFullGame);
    }

    [Fact]
    public void CheatMenuSetsCheatModeSliderNumbersAndUnlocksOrResetsLevels()
    {
        // The toggle value is set first, then the checkbox handler is called with the toggle,
        // which turns on cheat mode and shows the cheat elements.
        Run("frames 3", "call Menus CheatMenu", "call Menus/CheatMenu/CheatToggle set_value true",
            "call Menus CheatModeCheckbox Menus/CheatMenu/CheatToggle");
        Assert.True(GameController.cheatMode);
        Assert.True(Menu.allElementsInCheatMenu.activeSelf);
        // A patch slider at 1 gives patch 3. A spline slider at 0.5 gives spline 2, whose label
        // reads "MEDIUM".
        Run("call Menus/CheatMenu/Elements/Patch/Slider set_value 1", "call Menus PatchNumberChanged Menus/CheatMenu/Elements/Patch/Slider",
            "call Menus/CheatMenu/Elements/Spline/Slider set_value 0.5", "call Menus SplineNumberChanged Menus/CheatMenu/Elements/Spline/Slider");
        Assert.Equal(3, GameController.cheatPatchNumber);
        Assert.Equal("3", Find<UILabel>("Menus/CheatMenu/Elements/Patch/number").text);
        Assert.Equal(2, GameController.cheatSplineNumber);
        Assert.Equal("MEDIUM", Find<UILabel>("Menus/CheatMenu/Elements/Spline/number").text);
        // CheatFullGame sets level 23 and three stars everywhere; CheatReset brings stars and
        // level back to 0.
        Run("call Menus CheatFullGame");
        Assert.Equal(23, GameController.currentLevel);
        Assert.All(GameController.starsScoredInLevel, s => Assert.Equal(3, s));
        Assert.True(GameController.isFullGame);
        Run("call Menus CheatReset");
        Assert.Equal(0, GameController.GetTotalStars());
        Assert.Equal(0, GameController.currentLevel);
        // Clearing the toggle and calling the handler again turns cheat mode off and hides the
        // cheat elements.
        Run("call Menus/CheatMenu/CheatToggle set_value false", "call Menus CheatModeCheckbox Menus/CheatMenu/CheatToggle");
        Assert.False(GameController.cheatMode);
        Assert.False(Menu.allElementsInCheatMenu.activeSelf);
    }
}
