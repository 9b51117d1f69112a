/*
 * Keeps the player's progress, purchases, statistics and settings in static fields and saves them
 * to PlayerPrefs as pipe-separated strings passed through Encrypt and Decrypt. InitPrefs sets
 * defaults and allocates the fixed-size arrays. GetStore and GetStats then overwrite whatever keys
 * exist, and SaveStore and SaveStats write everything back. Gameplay code reports events through
 * PowerupCollected, LevelComplete, LevelFailed and unlockAchievement, which update the counters,
 * save, and send analytics events for level outcomes. Because the state is static, all callers
 * share one copy, and the arrays stay null until InitPrefs runs.
 */
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Both volumes are saved under "AudioValues" and restored by GetStats; InitPrefs resets them
    /// to 1.
    /// </summary>
    public static float soundVolume        	 			= 1;
    public static float musicVolume		        		= 1;

    public static bool isFullGame;
    public static int totalStars;
    public static int totalDistance;
    public static int totalGodCollected;
    public static int totalMagnetismCollected;
    public static int totalDestroyerCollected;
    public static int totalPUsCollected;
    public static int numGamesLaunched;
    public static int numRevived;
    public static int currentLevel;
    /// <summary>
    /// Holds the best star rating per level, indexed 0 to 23, each 0 to 3; LevelComplete only ever
    /// raises an entry.
    /// </summary>
    public static int[] starsScoredInLevel;

    /// <summary>
    /// These three arrays are indexed by character and hold 11 entries after InitPrefs; GetStore
    /// fills them by position from the saved lists.
    /// </summary>
    public static bool[] isCharacterBought;
    public static bool[] isCharacterRented;
    public static int[] characterRentedTime;
    /// <summary>
    /// Indexed by level like starsScoredInLevel, with 24 entries, and saved with the store data.
    /// </summary>
    public static int[] deathCountPerLevel;
    public static int    lastCharacterRentPopupTime       = 0;

    // Each character is uniquely represented by its index in these two arrays.
    public static int selectedCharacter           		= 0;

    /// <summary>
    /// Indexed by world, with two entries after InitPrefs; index 0 starts owned.
    /// </summary>
    public static bool[] isWorldBought;
    public static int selectedWorld;

    /// <summary>
    /// Holds four entries after InitPrefs, all starting at 0.
    /// </summary>
    public static int[] powerupLevels;

    public static bool starDoubler                = false;

    public static int unseenCharacters            		= 0;

    /// <summary>
    /// These three are saved together under "DailyBonus" in the order day, index, given flag, and
    /// GetStats parses them back in that order.
    /// </summary>
    public static int lastDailyBonusDay                   = 0;
    public static int dailyBonusDayIndex                  = 0;
    public static bool dailyBonusTodayGiven               = false;

    public static int cheatPatchNumber                    = 1;
    public static int cheatSplineNumber                   = 1;
    public static bool cheatMode                          = false;
    public static bool cheatReverseSpline                 = false;
    public static bool cheatGodMode                       = false;

    public static int highscore							= 0;
    public static int minHighscoretoDisplay				= 99;

    /// <summary>
    /// Fifteen flags indexed by achievement id, set through unlockAchievement.
    /// </summary>
    public static bool[] AchievementsStat;

    //First launch of a game
    static public bool isFirstLaunch;

    /// <summary>
    /// InitPrefs must run first so the arrays exist before GetStore fills them. Keys missing from
    /// PlayerPrefs leave the defaults in place, and the SavePrefs that follows writes every key, so
    /// after the first run all keys exist.
    /// </summary>
    void Awake()
    {
        InitPrefs();
        LoadPrefs();
        SavePrefs();
        // Checking for first time launch
        if (!PlayerPrefs.HasKey("FirstLaunch"))
        {
            // The "FirstLaunch" key holds no value; only its presence matters, so isFirstLaunch is
            // true just on the run that creates it.
            isFirstLaunch = true;
            PlayerPrefs.SetString("FirstLaunch", string.Empty);
        }
    }

    #region //================= FOR CHEAT =====================//
    /// <summary>
    /// Cheat that first wipes all progress through InitPrefs, then marks the level index at 23 with
    /// three stars on every level and the full game unlocked.
    /// </summary>
    public static void GetSuperRich()
    {
        InitPrefs();
        currentLevel = 23;
        isFullGame = true;

        // The bound of 24 matches the length InitPrefs gives starsScoredInLevel.
        for(int i=0; i<24; i++)
        {
            starsScoredInLevel[i] = 3;
        }

        SavePrefs();
        SaveStore();
    }

    /// <summary>
    /// Because it starts from InitPrefs, every other saved value is reset too, not just the stars.
    /// </summary>
    public static void ResetStars()
    {
        InitPrefs();
        currentLevel = 0;

        for(int i=0; i<24; i++)
        {
            starsScoredInLevel[i] = 0;
        }

        SavePrefs();
    }
    #endregion

    /// <summary>
    /// Allocates new arrays on each call, so any reference kept to an old array no longer follows
    /// the live state. Sizes are 11 characters, 24 levels, 2 worlds, 4 powerups and 15
    /// achievements.
    /// </summary>
    public static void InitPrefs()
    {
        int i = 0;
        
        soundVolume  = 1;
        musicVolume  = 1;

        totalStars              = 0;
        isFullGame              = false;
        currentLevel            = 0;
        totalDistance           = 0;
        totalGodCollected       = 0;
        totalMagnetismCollected = 0;
        totalDestroyerCollected = 0;
        totalPUsCollected       = 0;
        numGamesLaunched        = 0;
        numRevived              = 0;
        highscore               = 0;

        isCharacterBought  = new bool[11];
        isCharacterRented = new bool[11];
        deathCountPerLevel = new int[24];
        starsScoredInLevel = new int[24];
        characterRentedTime = new int[11];
        
        for (i = 0; i < isCharacterBought.Length; i++)
        {
            isCharacterBought[i] = false;
            isCharacterRented[i] = false;
            characterRentedTime[i] = 0;
        }

        // The default character, selectedCharacter 0, starts owned.
        isCharacterBought[0] = true;    // the default character is bought by default
        selectedCharacter       = 0;

        lastCharacterRentPopupTime = 0;

        isWorldBought           = new bool[2];
        isWorldBought[0]        = true; // the first world is bought by default
        isWorldBought[1]        = false;

        selectedWorld           = 1;
        unseenCharacters        = 0;

        starDoubler             = false;
        powerupLevels           = new int[4];

        AchievementsStat        = new bool[15];

        lastDailyBonusDay = 0;
        dailyBonusDayIndex = 0; // 0 consecutive days so far.
        dailyBonusTodayGiven = false;

        for(i=0; i<15; i++)
            AchievementsStat[i] = false;
    }

    /// <summary>
    /// The reset is saved at once, overwriting every stored key with defaults.
    /// </summary>
    public static void ResetGame()
    {
        InitPrefs();
        SavePrefs();
    }

    /// <summary>
    /// GetStore runs first; both assume InitPrefs has already allocated the arrays.
    /// </summary>
    public static void LoadPrefs()
    {
        GetStore();
        GetStats();
    }

    public static void SavePrefs()
    {
        SaveStore();
        SaveStats();
    }

    /// <summary>
    /// Each group becomes one encoded string, and its field order must match the indices GetStats
    /// reads, e.g. "Stats" is totalStars|totalDistance|numGamesLaunched|numRevived|highscore.
    /// totalPUsCollected is not saved because GetStats rebuilds it from the three counters.
    /// </summary>
    public static void SaveStats()
    {
        string data = string.Empty;

        data = currentLevel.ToString();
        PlayerPrefs.SetString("CurrentLevel", Encrypt(data));

        data = totalStars + "|" + totalDistance + "|" + numGamesLaunched + "|" + numRevived + "|" + highscore;
        PlayerPrefs.SetString("Stats", Encrypt(data));

        data = totalGodCollected + "|" + totalMagnetismCollected + "|" + totalDestroyerCollected;
        PlayerPrefs.SetString("PUCollected", Encrypt(data));

        data = lastDailyBonusDay + "|" + dailyBonusDayIndex + "|" + dailyBonusTodayGiven;
        PlayerPrefs.SetString("DailyBonus", Encrypt(data));

        data = soundVolume + "|" + musicVolume ;
        PlayerPrefs.SetString("AudioValues", Encrypt(data));

        data = string.Empty;
        for(int i=0; i<15; i++) {
            // A bool's ToString gives "True" or "False", which bool.Parse reads back. The trailing
            // separator leaves an empty 16th element after Split, which GetStats never reads.
            data += AchievementsStat[i] + "|";
        }
        PlayerPrefs.SetString("Achievements", Encrypt(data));

        // PlayerPrefs.Save writes pending changes to disk, so they survive the app closing before
        // Unity saves on its own.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// id must be 0 to 14; each unlock saves all stats, not only the achievement flags.
    /// </summary>
    public static void unlockAchievement(int id)
    {
        AchievementsStat[id] = true;
        SaveStats();
    }

    /// <summary>
    /// Each key is optional and leaves its defaults when missing. A key that is present but holds
    /// fewer fields than expected makes the index or the parse throw, and the values after it stay
    /// unread.
    /// </summary>
    public static void GetStats()
    {
        string data = string.Empty;

        if (PlayerPrefs.HasKey("CurrentLevel"))
        {
            data = Decrypt(PlayerPrefs.GetString("CurrentLevel"));
            currentLevel = int.Parse(data);
        }

        string[] pData;

        if (PlayerPrefs.HasKey("Stats"))
        {
            data = Decrypt(PlayerPrefs.GetString("Stats"));
            // "|"[0] is the char '|', so Split uses the single-character overload.
            pData = data.Split("|"[0]);

            totalStars              = int.Parse(pData[0]);
            totalDistance           = int.Parse(pData[1]);
            numGamesLaunched        = int.Parse(pData[2]);
            numRevived              = int.Parse(pData[3]);
            highscore               = int.Parse(pData[4]);
        }

        if (PlayerPrefs.HasKey("PUCollected"))
        {
            data = Decrypt(PlayerPrefs.GetString("PUCollected"));
            pData = data.Split("|"[0]);

            totalGodCollected       = int.Parse(pData[0]);
            totalMagnetismCollected = int.Parse(pData[1]);
            totalDestroyerCollected = int.Parse(pData[2]);
            // The total is derived, not stored: 2 god, 3 magnetism and 1 destroyer give 6.
            totalPUsCollected = totalGodCollected + totalMagnetismCollected + totalDestroyerCollected;
        }

        if (PlayerPrefs.HasKey("DailyBonus"))
        {
            data = Decrypt(PlayerPrefs.GetString("DailyBonus"));
            pData = data.Split("|"[0]);

            lastDailyBonusDay       = int.Parse(pData[0]);
            dailyBonusDayIndex      = int.Parse(pData[1]);
            dailyBonusTodayGiven    = bool.Parse(pData[2]);
        }

        if (PlayerPrefs.HasKey("AudioValues"))
        {
            data = Decrypt(PlayerPrefs.GetString("AudioValues"));
            pData = data.Split("|"[0]);

            soundVolume             = float.Parse(pData[0]);
            musicVolume             = float.Parse(pData[1]);
        }

        if (PlayerPrefs.HasKey("Achievements"))
        {
            data = Decrypt(PlayerPrefs.GetString("Achievements"));
            pData = data.Split("|"[0]);

            for(int i=0; i<15; i++)
                AchievementsStat[i] = bool.Parse(pData[i]);
        }
    }

    /// <summary>
    /// Each array is written as its entries, each followed by "|", so isWorldBought {true, false}
    /// becomes "True|False|". The selection fields and isFullGame share the single "Store" key.
    /// </summary>
    public static void SaveStore()
    {
        int i = 0;
        string data = string.Empty;

        for (i = 0; i < isCharacterBought.Length; i++)
        {
            data += isCharacterBought[i] + "|";
        }

        PlayerPrefs.SetString("StoreIsCharacterBought", Encrypt(data));

        data = string.Empty;
        for (i = 0; i < isCharacterRented.Length; i++)
        {
            data += isCharacterRented[i] + "|";
        }

        PlayerPrefs.SetString("StoreIsCharacterRented", Encrypt(data));

        data = string.Empty;
        for (i = 0; i < deathCountPerLevel.Length; i++)
        {
            data += deathCountPerLevel[i] + "|";
        }

        PlayerPrefs.SetString("StoreDeathCountPerLevel", Encrypt(data));

        data = string.Empty;
        for (i = 0; i < starsScoredInLevel.Length; i++)
        {
            data += starsScoredInLevel[i] + "|";
        }

        PlayerPrefs.SetString("StoreStarsScoredInLevel", Encrypt(data));

        data = string.Empty;
        for (i = 0; i < characterRentedTime.Length; i++)
        {
            data += characterRentedTime[i] + "|";
        }

        PlayerPrefs.SetString("StoreCharacterRentedTime", Encrypt(data));

        data = string.Empty;
        for (i = 0; i < isWorldBought.Length; i++)
        {
            data += isWorldBought[i] + "|";
        }

        PlayerPrefs.SetString("StoreIsWorldBought", Encrypt(data));

        data = string.Empty;
        for (i = 0; i < powerupLevels.Length; i++)
        {
            data += powerupLevels[i] + "|";
        }

        PlayerPrefs.SetString("StorePowerupLevels", Encrypt(data));

        data = string.Empty;
        data = selectedCharacter + "|" + selectedWorld + "|" + unseenCharacters + "|" + isFullGame;
        PlayerPrefs.SetString("Store", Encrypt(data));

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Fills the existing arrays in place, so InitPrefs must have sized them first.
    /// </summary>
    public static void GetStore()
    {
        int i = 0;
        string data = string.Empty;
        string[] pData;

        if (PlayerPrefs.HasKey("StoreIsCharacterBought"))
        {
            data = Decrypt(PlayerPrefs.GetString("StoreIsCharacterBought"));
            pData = data.Split("|"[0]);

            // The trailing "|" makes the last split element empty, so the loop stops one short:
            // "True|False|" splits into three parts and writes two entries. A stored list longer
            // than the array throws IndexOutOfRangeException, and a shorter one leaves the
            // remaining entries at their defaults.
            for (i = 0; i < pData.Length - 1; i++)
            {
                isCharacterBought[i] = bool.Parse(pData[i]);
            }
        }

        if (PlayerPrefs.HasKey("StoreDeathCountPerLevel"))
        {
            data = Decrypt(PlayerPrefs.GetString("StoreDeathCountPerLevel"));
            pData = data.Split("|"[0]);

            for (i = 0; i < pData.Length - 1; i++)
            {
                deathCountPerLevel[i] = int.Parse(pData[i]);
            }
        }

        if (PlayerPrefs.HasKey("StoreIsCharacterRented"))
        {
            data = Decrypt(PlayerPrefs.GetString("StoreIsCharacterRented"));
            pData = data.Split("|"[0]);

            for (i = 0; i < pData.Length - 1; i++)
            {
                isCharacterRented[i] = bool.Parse(pData[i]);
            }
        }

        if (PlayerPrefs.HasKey("StoreIsCharacterRented"))
        {
            data = Decrypt(PlayerPrefs.GetString("StoreIsCharacterRented"));
            pData = data.Split("|"[0]);

            for (i = 0; i < pData.Length - 1; i++)
            {
                isCharacterRented[i] = bool.Parse(pData[i]);
            }
        }

        if (PlayerPrefs.HasKey("StoreStarsScoredInLevel"))
        {
            data = Decrypt(PlayerPrefs.GetString("StoreStarsScoredInLevel"));
            pData = data.Split("|"[0]);

            for (i = 0; i < pData.Length - 1; i++)
            {
                starsScoredInLevel[i] = int.Parse(pData[i]);
            }
        }

        if (PlayerPrefs.HasKey("StoreCharacterRentedTime"))
        {
            data = Decrypt(PlayerPrefs.GetString("StoreCharacterRentedTime"));
            pData = data.Split("|"[0]);

            for (i = 0; i < pData.Length - 1; i++)
            {
                characterRentedTime[i] = int.Parse(pData[i]);
            }
        }

        if (PlayerPrefs.HasKey("StoreIsWorldBought"))
        {
            data = Decrypt(PlayerPrefs.GetString("StoreIsWorldBought"));
            pData = data.Split("|"[0]);

            for (i = 0; i < pData.Length - 1; i++)
            {
                isWorldBought[i] = bool.Parse(pData[i]);
            }
        }

        if (PlayerPrefs.HasKey("StorePowerupLevels"))
        {
            data = Decrypt(PlayerPrefs.GetString("StorePowerupLevels"));
            pData = data.Split("|"[0]);

            for (i = 0; i < pData.Length - 1; i++)
            {
                powerupLevels[i] = int.Parse(pData[i]);
            }
        }

        // The field order matches SaveStore: character, world, unseen count, full-game flag.
        if (PlayerPrefs.HasKey("Store"))
        {
            data = Decrypt(PlayerPrefs.GetString("Store"));
            pData = data.Split("|"[0]);

            selectedCharacter       = int.Parse(pData[0]);
            selectedWorld           = int.Parse(pData[1]);
            unseenCharacters        = int.Parse(pData[2]);
            isFullGame              = bool.Parse(pData[3]);
        }
    }

    /// <summary>
    /// Converts the text to UTF-8 bytes and returns them as Base64 text. Empty input stays empty,
    /// which Decrypt mirrors.
    /// </summary>
    public static string Encrypt(string data)
    {
        if (data == string.Empty)
            return string.Empty;

        byte[] byteData = Encoding.UTF8.GetBytes(data);

        string base64Data = Convert.ToBase64String(byteData);

        return base64Data;
    }

    /// <summary>
    /// Reverses Encrypt. A stored value that is not valid Base64 makes Convert.FromBase64String
    /// throw FormatException.
    /// </summary>
    public static string Decrypt(string data)
    {
        if (data == string.Empty)
            return string.Empty;

        byte[] decvtedData = Convert.FromBase64String(data);

        string stringData = Encoding.UTF8.GetString(decvtedData);

        return stringData;
    }

    /// <summary>
    /// Types other than these three change no counter but still trigger the recompute and the save.
    /// </summary>
    public static void PowerupCollected(PowerupType powerupType)
    {
        if (powerupType == PowerupType.godmode)
        {
            totalGodCollected++;
        }
        else if (powerupType == PowerupType.magnetism)
        {
            totalMagnetismCollected++;
        }
        else if (powerupType == PowerupType.destroyer)
        {
            totalDestroyerCollected++;
        }

        totalPUsCollected = totalGodCollected + totalMagnetismCollected + totalDestroyerCollected;
        SaveStats();
    }

    //To analyze level fail
    public static void LevelFailed() {
        // Level on which the player died
        int diedOnLevel = LevelManager.instance.currentLevelIndex;

        // How much distance the player covered in the current level
        float distanceCovered = LevelController.distanceTravelled;

        // What killed the player : obstacle, missed a turn, etc.
        string diedBy = LevelController.playerController.diedBy;

        // what character did the player use to play this level
        string selectedPlayerName = LevelController.selectedCharacter.name;

        // The details are read from LevelManager and LevelController at call time, so the call
        // must come while they still describe the failed run.
        Analytics.CustomEvent("LevelFailed", new Dictionary<string, object>
        {
          { "CurrentLevel", diedOnLevel },
          { "Distance", distanceCovered },
          { "CharacterUsed", selectedPlayerName },
          { "DiedBy", diedBy }
        });
    }

    //To analyze level completion
    public static void LevelComplete(int completedLevel, int totalStars, int starsCollected)
    {
        // Analytics vars
        bool isFirstLoop = false;

        //Safety check
        if (completedLevel > 23)
            return;

        // Only clearing the furthest reached level advances currentLevel; replays of earlier
        // levels do not, and 23 never advances past the last index. The earlier guard against
        // values over 23 keeps starsScoredInLevel indexing in range.
        if (completedLevel == currentLevel && completedLevel != 23)
        {
            NotifySocialLevelCompleted(currentLevel);
            isFirstLoop = true;
            currentLevel += 1;
        }

        // The parameter totalStars hides the static field of the same name, so the ratio uses this
        // level's star count. If the level has no stars, ratio stays -1 and the rating is 0.
        int stars = 0;
        float ratio = -1;

        if (totalStars > 0)
        {
            ratio = starsCollected / (float)totalStars;
        }

        // The thresholds are checked in rising order, so the highest one met wins: 17 of 20 stars
        // gives 0.85, which passes 0.70 and 0.80 but not 0.90, so stars is 2.
        if (ratio >= 0.70f) 
        {
            stars = 1;
        }
        if (ratio >= 0.80f) 
        {
            stars = 2;
        }
        if (ratio >= 0.90f) 
        {
            stars = 3;
        }

        // Only a better rating is stored; a worse replay keeps the old best.
        if (stars > starsScoredInLevel[completedLevel])
        {
            // Read before the array changes, so this is the old total. With 30 before, a previous
            // best of 1 and a new rating of 3, newStars is 32.
            int currentStars = GetTotalStars();
            // Only the gain over the previous best for this level is added to the total.
            int newStars = currentStars - starsScoredInLevel[completedLevel] + stars;
            FindObjectOfType<NotificationsManager>().updateUnseenCharacters(currentStars, newStars);

            starsScoredInLevel[completedLevel] = stars;
        }

        // Saves even when the rating did not improve, since currentLevel may have advanced.
        SavePrefs();

        // Analytics stuff
        int clearedLevel = completedLevel;
        int starsEarned = stars;
        string _selectedPlayerName = LevelController.selectedCharacter.name;

        // IsClearedFirstTime is true only when this call advanced currentLevel.
        Analytics.CustomEvent("LevelComplete", new Dictionary<string, object>
        {
          { "CurrentLevel", clearedLevel},
          { "StarsEarned", starsEarned },
          { "CharacterUsed", _selectedPlayerName },
          { "IsClearedFirstTime", isFirstLoop}
        });
    }
    public static void NotifySocialLevelCompleted(int completedLevel)
    {
    }

    /// <summary>
    /// Sums the best ratings across every level, separate from the static totalStars counter loaded
    /// from "Stats".
    /// </summary>
    public static int GetTotalStars()
    {
        int totalStars = 0;
        for (int i=0; i < starsScoredInLevel.Length; i++)
        {
            totalStars = totalStars + starsScoredInLevel[i];
        }
        return totalStars;
    }

    #region ===============IAP UNLOCKING===============
    /// <summary>
    /// The purchase result is saved at once, together with all other preferences.
    /// </summary>
    public static void UnlockFullGame()
    {
        isFullGame = true;
        SavePrefs();
    }
    #endregion

    [ContextMenu("SetCustomPlayerPref")]
    public void SetCustomPlayerPrefFromEditor()
    {
        InitPrefs();

        currentLevel = 23;
        isFullGame = true;

        for (int i = 0; i < 24; i++)
        {
            // With int bounds Random.Range excludes the maximum, so each level gets 0 to 3 stars.
            starsScoredInLevel[i] = UnityEngine.Random.Range(0, 4);
        }

        SavePrefs();
        SaveStore();

        print("Applied Custom Player Prefs");
    }
}
