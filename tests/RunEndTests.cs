// How a run ends and goes on: death, continue, restart and home, level complete and next level, pause, the tutorial.
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class RunEndTests : GameTest
{
    // From the main menu into level `index` (unlocked by saved progress), the room scene skipped with a tap.
    void Play(int index)
    {
        // Raising currentLevel only when it is lower unlocks `index` without lowering progress a
        // test set earlier, and SaveStats makes the level select see it.
        if (GameController.currentLevel < index) GameController.currentLevel = index;
        GameController.SaveStats();
        Run("frames 30", "key Return", "frames 5", "call Menus SelectLevel Menus/LevelSelect/" + index, "seconds 1", "tap", "seconds 1");
        // The status line shows levels one-based, so index 1 reads level=2.
        Assert.StartsWith("state=InGame menu=Game level=" + (index + 1), Status());
    }

    // Only stars along the level, so nothing but the test's own obstacle can end the run.
    static void StarsOnly(int index)
    {
        LevelManager.instance.levels[index].allowedElements = new[] { ElementsGenerator.ElementType.Stars };
    }

    // An obstacle (layer 11) where the player flies; it kills on the next frames.
    GameObject Obstacle()
    {
        GameObject rock = new GameObject("Rock") { layer = 11, tag = "Rock" };
        rock.AddComponent<SphereCollider>().radius = 1f;
        // Placing the obstacle on the player's current position makes the hit certain whatever the
        // path does.
        rock.transform.position = LevelController.playerTransform.position;
        // The five frames let the collision and the death handling run before the caller checks
        // the result.
        Run("frames 5");
        return rock;
    }

    /// <summary>
    /// Saved values are kept encrypted, so this decrypts the PlayerPrefs string before tests
    /// compare it.
    /// </summary>
    static string Saved(string key) { return GameController.Decrypt(PlayerPrefs.GetString(key)); }

    /// <summary>
    /// GameObject.Find returns only active objects, so this doubles as a visibility check.
    /// </summary>
    static bool Active(string path) { return GameObject.Find(path) != null; }

    [Fact]
    public void DeathShowsTheFailureScreenSavesTheTotalsAndCountsDownTheContinue()
    {
        Play(1);
        Obstacle();
        Assert.StartsWith("state=Death menu=Failure level=2", Status());
        Assert.Equal("LEVEL 2", Find<UILabel>("Menus/Failure/Title/text").text);
        // The failure bar is the distance divided by 675, the same distance at which the
        // level-complete test expects level 2 to end, compared to three decimals.
        Assert.Equal(LevelController.distanceTravelled / 675f, Find<UI2DSprite>("Menus/Failure/LevelProgress/DistanceCompleted").fillAmount, 3);
        Assert.True(LevelController.totalScore > 0);
        Assert.Equal(LevelController.totalScore, GameController.highscore);
        // The Stats record joins stars, whole distance and three more fields with '|'; the
        // highscore is last and equals this run's score.
        Assert.Equal(LevelController.starsCollected + "|" + (int)LevelController.distanceTravelled + "|1|0|" + GameController.highscore, Saved("Stats"));
        var died = Analytics.Events.Last();
        Assert.Equal("LevelFailed", died.name);
        // DiedBy is "Rock", the name and tag given to the obstacle.
        Assert.Equal("Rock", died.data["DiedBy"]);

        UILabel counter = Find<UILabel>("Menus/Failure/Continue/Counter");
        // The continue counter starts at 7 and drops one per second (5 after two seconds); a tap
        // takes one more off, giving 4.
        Assert.Equal("7", counter.text);
        Run("seconds 2");
        Assert.Equal("5", counter.text);
        Run("tap");
        Assert.Equal("4", counter.text);
    }

    [Fact]
    public void ContinueAfterDeathFliesOnWithGodModeForTwoSecondsAndTheWitchBack()
    {
        GameController.cheatMode = true;
        Play(1);
        Obstacle();
        // Cheat mode with fewer than 100 banked stars: only the video button.
        Assert.True(Active("Menus/Failure/Continue/VideoButton"));
        Assert.False(Active("Menus/Failure/Continue/StarsButton"));
        Assert.False(Active("WitchGroup"));
        float diedAt = LevelController.distanceTravelled;

        // The obstacle stays where the player died: revived in god mode, the player flies through it.
        Run("call LevelController ContinueGame");
        // At 1.5 seconds god mode is still on; after 3.5 seconds in all it is off, which brackets
        // the two-second window.
        Run("seconds 1.5");
        Assert.Equal(0, PlayerController.deathStatus);
        Assert.True(Powerups_Controller.godMode);
        Assert.True(Active("WitchGroup"));
        Assert.True(Active("Menus/HUD"));
        // The camera's cameraState field is read by name to confirm the camera is back in its
        // flying state.
        Assert.Equal(CameraState.Flying, SceneKit.Get(Object.FindObjectOfType<CameraFollow>(), "cameraState"));
        Assert.Equal(1, GameController.numRevived);
        // After one revive, the field before the highscore reads 1 where the death check saw 0.
        Assert.EndsWith("|1|" + GameController.highscore, Saved("Stats"));
        Run("seconds 2");
        Assert.False(Powerups_Controller.godMode);
        Assert.StartsWith("state=InGame menu=Game", Status());
        // Being over 10 units past the death point shows the player passed the obstacle left in
        // place.
        Assert.True(LevelController.distanceTravelled > diedAt + 10f);

        // A second death counts the run's distance once; 100 banked stars outside cheat mode: only the stars button.
        GameController.cheatMode = false;
        GameController.totalStars = 100;
        Obstacle();
        // The int cast matches the truncated distance written in the Stats record.
        Assert.Equal((int)LevelController.distanceTravelled, GameController.totalDistance);
        Assert.True(Active("Menus/Failure/Continue/StarsButton"));
        Assert.False(Active("Menus/Failure/Continue/VideoButton"));
    }

    [Fact]
    public void RestartStartsTheSameLevelWithoutTheRoomAndHomeGoesToTheMainMenuKeepingTheManagers()
    {
        Play(1);
        Sound_Manager_Script sounds = Sound_Manager_Script.instance;
        LevelManager levels = LevelManager.instance;
        Obstacle();
        // Restart runs straight into the flight, so distance=0 and no room group show that the
        // room scene was skipped.
        Run("call Menus RestartLevel", "frames 3");
        Assert.StartsWith("state=InGame menu=Game level=2 distance=0", Status());
        Assert.False(Active("RoomGroup"));
        // The same sound manager instance and a single LevelManager after reload show that the
        // managers are kept and not duplicated.
        Assert.Same(sounds, Sound_Manager_Script.instance);
        Assert.Same(levels, Object.FindObjectsOfType<LevelManager>().Single());
        // The AudioSources are indexed by the soundsList enum, so this checks that the gameplay
        // music track is playing.
        Assert.True(sounds.GetComponents<AudioSource>()[(int)soundsList.gameplayMusic].isPlaying);
        Run("seconds 2");
        Assert.True(LevelController.distanceTravelled > 10f);

        // Back pauses the flight first, then HomeScreen leaves; the level stays 2 while the
        // distance resets.
        Run("back", "call Menus HomeScreen", "frames 3");
        Assert.StartsWith("state=Menu menu=Home level=2 distance=0", Status());
        Assert.True(Active("Menus/MainMenu"));
        Assert.True(Active("RoomGroup"));
        Assert.Same(sounds, Object.FindObjectsOfType<Sound_Manager_Script>().Single());
    }

    [Fact]
    public void ThePortalEndsTheUnfinishedTutorialWithFailureAndALevelWithSuccessThenNextLevelStartsTheFollowingOne()
    {
        // Level 0 is marked with three stars and saved, so its later tutorial failure can be
        // checked against that progress.
        GameController.starsScoredInLevel[0] = 3;
        GameController.SavePrefs();
        // Shortening the tutorial level to 60 makes its end come within the 20-second wait below.
        LevelManager.instance.levels[0].distance = 60f;
        Play(0);
        // Polling second by second, with an upper bound, keeps the test from hanging if the
        // failure screen never appears.
        for (int i = 0; i < 20 && MyMenuHandler.instance.menuState != MyMenuHandler.MenuState.Failure; i++) Run("seconds 1");
        Assert.StartsWith("state=Death menu=Failure level=1", Status());
        // A tutorial failure hides the progress bar, and currentLevel stays 0, so the tutorial is
        // not counted as passed.
        Assert.False(Active("Menus/Failure/LevelProgress"));
        Assert.False(LevelController.isTutorialEnabled);
        Assert.Equal(0, GameController.currentLevel);

        Run("call Menus HomeScreen", "frames 3");
        StarsOnly(1);
        Play(1);
        // At 670, just short of 675, the run must still be in flight, so success does not come
        // early.
        for (int i = 0; i < 80 && LevelController.distanceTravelled < 670f; i++) Run("seconds 1");
        Assert.StartsWith("state=InGame menu=Game", Status());
        for (int i = 0; i < 15 && MyMenuHandler.instance.menuState != MyMenuHandler.MenuState.Success; i++) Run("seconds 1");
        Assert.StartsWith("state=Death menu=Success level=2", Status());
        // The run may overshoot 675 by up to a tenth of the path length plus 10 before the success
        // screen takes over.
        Assert.InRange(LevelController.distanceTravelled, 675f, 675f + 0.1f * PlayerController.pathLength + 10f);
        // The three seconds give the success screen time to fill in its stars and percentage
        // before they are read.
        Run("seconds 3");
        int total = Object.FindObjectOfType<ElementsGenerator>().totalStars;
        // With only stars on the path and no obstacles, at least 90 percent are expected, enough
        // for three stars.
        Assert.True(LevelController.starsCollected >= 0.9f * total);
        // The label rounds the share, e.g. 95 of 100 stars reads "95%".
        Assert.Equal(Mathf.RoundToInt(100f * LevelController.starsCollected / total) + "%", Find<UILabel>("Menus/Success/StarsPC").text);
        Assert.True(Active("Menus/Success/StarsCollected/StarThree"));
        Assert.Equal(3, GameController.starsScoredInLevel[1]);
        Assert.Equal(2, GameController.currentLevel);
        Assert.Equal(1, GameController.unseenCharacters);

        // NextLevel moves from level 2 to level 3 and starts it at distance 0.
        Run("call Menus NextLevel", "frames 3");
        Assert.StartsWith("state=InGame menu=Game level=3 distance=0", Status());
        Run("seconds 2");
        Assert.True(LevelController.distanceTravelled > 10f);
    }

    [Fact]
    public void LevelCompleteGivesStarsAt70_80_90PercentKeepsTheBestAndAdvancesFromTheFurthestLevelUpTo23()
    {
        Run("frames 2");
        // The pairs trace the thresholds: 69 gives 0, 70 gives 1, 80 gives 2 and 90 gives 3, and a
        // later 75 leaves the best, 3, in place.
        int[] collected = { 69, 70, 80, 90, 75 }, stars = { 0, 1, 2, 3, 3 };
        for (int i = 0; i < collected.Length; i++)
        {
            // Each call passes level 0 with 100 stars in total; currentLevel stays 1 throughout,
            // so repeating a level does not advance further.
            GameController.LevelComplete(0, 100, collected[i]);
            Assert.Equal(stars[i], GameController.starsScoredInLevel[0]);
            Assert.Equal(1, GameController.currentLevel);
        }
        // The saved list is '|'-joined per level, so level 0 reads 3 and level 1 reads 0.
        Assert.StartsWith("3|0|", Saved("StoreStarsScoredInLevel"));
        // Each better result adds only its gain: 3 stars in all, short of the second character's price (5).
        Assert.Equal(0, GameController.unseenCharacters);

        GameController.currentLevel = 22;
        // Completing level 22 from currentLevel 22 brings the star count up to the price of a new
        // character, so one becomes unseen.
        GameController.LevelComplete(22, 10, 10);
        Assert.Equal(1, GameController.unseenCharacters);
        GameController.LevelComplete(23, 10, 10);
        GameController.LevelComplete(24, 10, 10);
        // After levels 23 and 24, currentLevel stops at 23; 10 of 10 stars still scores 3 on level
        // 23.
        Assert.Equal(23, GameController.currentLevel);
        Assert.Equal(3, GameController.starsScoredInLevel[23]);
    }

    [Fact]
    public void PauseFreezesTheFlightAndTheBackButtonResumesIt()
    {
        StarsOnly(1);
        Play(1);
        Run("key Alpha1");
        Run("back");
        Assert.StartsWith("state=Pause menu=Pause", Status());
        Assert.True(LevelController.gamePaused);
        Assert.True(Active("Menus/Pause"));
        Assert.False(Active("Menus/HUD"));
        // The pause screen's fill matches GetProgress to four decimals.
        Assert.Equal(LevelController.GetProgress(), Find<UI2DSprite>("Menus/Pause/Progress/Fill").fillAmount, 4);
        // The distance, powerup time and both positions are taken as a snapshot so that two paused
        // seconds can be checked for any change.
        float distance = LevelController.distanceTravelled, powerup = Powerups_Controller.powerupTime;
        Vector3 player = LevelController.playerTransform.position, witch = LevelController.witchTransform.position;
        Run("seconds 2");
        Assert.Equal(distance, LevelController.distanceTravelled);
        Assert.Equal(powerup, Powerups_Controller.powerupTime);
        Assert.Equal(player, LevelController.playerTransform.position);
        Assert.Equal(witch, LevelController.witchTransform.position);

        Run("back", "seconds 1");
        Assert.StartsWith("state=InGame menu=Game", Status());
        Assert.False(Active("Menus/Pause"));
        Assert.True(Active("Menus/HUD"));
        // More than 5 units in one resumed second shows the flight is running again.
        Assert.True(LevelController.distanceTravelled > distance + 5f);

        // A popup closed in flight shows the HUD again, not the pause screen; back pauses again.
        Run("call Menus SafeQuit", "call Menus CloseConfirmPopup");
        Assert.False(Active("Menus/Pause"));
        Assert.True(Active("Menus/HUD"));
        Run("back");
        Assert.StartsWith("state=Pause menu=Pause", Status());
    }

    [Fact]
    public void TheTutorialEndsEachStarStageAfterNineStarsTurningTheArrowThenCompletesWithTheLevel()
    {
        Play(0);
        ElementsGenerator elements = Object.FindObjectOfType<ElementsGenerator>();
        TutorialGvr tutorial = Object.FindObjectOfType<TutorialGvr>();
        Transform arrow = tutorial.transform.Find("Arrow");
        Assert.True(elements.tutorialActive && LevelController.isTutorialEnabled && arrow.gameObject.activeSelf);
        // Each stage is paired with a look direction and the arrow angle expected after it: 0,
        // 270, 90 and 180 degrees around z.
        string[] looks = { "look 0 0", "look 40 0", "look -40 0", "look 0 40" };
        float[] arrowZ = { 0f, 270f, 90f, 180f };
        for (int stage = 0; stage < 4; stage++)
        {
            // The stage index equals the generator's spawnLocation, so each stage ends when
            // spawnLocation moves on.
            Assert.Equal(stage, (int)elements.tutorialGenerator.spawnLocation);
            Run(looks[stage], "seconds 1.2");
            Assert.Equal(arrowZ[stage], arrow.localEulerAngles.z, 1);
            // The loop runs up to 30 steps of 10 frames and stops as soon as the stage changes.
            for (int i = 0; i < 30 && (int)elements.tutorialGenerator.spawnLocation == stage; i++)
            {
                // The star count stays between 1 and 10 during a stage, so it is reset between
                // stages instead of adding up.
                Assert.InRange(LevelController.starsCollected, 1, 10);
                Run("frames 10");
            }
        }
        Assert.True(tutorial.isComplete);
        Assert.False(elements.tutorialActive || LevelController.isTutorialEnabled || arrow.gameObject.activeSelf);
        // Stars after the tutorial count on: no break resets them.
        LevelController.starsCollected = 5;
        Run("seconds 2");
        Assert.True(LevelController.starsCollected >= 5);

        Run("look 0 0");
        // Looking ahead again, the test waits up to 60 seconds for the level to end; completing
        // the tutorial level sets currentLevel to 1.
        for (int i = 0; i < 60 && MyMenuHandler.instance.menuState != MyMenuHandler.MenuState.Success; i++) Run("seconds 1");
        Assert.StartsWith("state=Death menu=Success level=1", Status());
        Assert.Equal(1, GameController.currentLevel);
    }
}
