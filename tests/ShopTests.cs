// The shop's characters, powerups and worlds, and its price checks.
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Path prefixes for the character panel and the powerup frames; a frame's name is added after
    /// Frame, as in FrameMagnetism.
    /// </summary>
    const string Chars = "Menus/Shop/Characters/", Frame = "Menus/Shop/Powerups/PUFrames/Frame";

    static string Text(string path) { return Find<UILabel>(path).text; }

    // Opens the shop from Home with `banked` stars to spend.
    void OpenShop(int banked)
    {
        // The bank is set before the shop opens, so its star label shows this amount.
        GameController.totalStars = banked;
        Run("frames 3", "call Menus ShopButton", "frames 2");
    }

    [Fact]
    public void ShopClearsTheBadgeScrollsCharactersSelectsAndRents()
    {
        GameController.unseenCharacters = 2;
        GameController.isFullGame = true;
        for (int i = 0; i < 24; i++) GameController.starsScoredInLevel[i] = 3;
        GameController.SavePrefs();
        Start();
        Run("frames 3");
        // The badge shows the saved count of unseen characters, 2.
        Assert.True(MyMenuHandler.instance.notificationBadge.gameObject.activeSelf);
        Assert.Equal("2", Text("Menus/MainMenu/NotificationBadge/Label"));
        OpenShop(100);
        Assert.False(MyMenuHandler.instance.notificationBadge.gameObject.activeSelf);
        // Opening the shop sets the third '|' field of the saved Store record to 0, and the badge
        // is hidden.
        Assert.Equal("0", GameController.Decrypt(PlayerPrefs.GetString("Store")).Split('|')[2]);
        // Twenty-four levels at three stars each give the 72 shown.
        Assert.Equal("72", Text("Menus/Shop/StarsIcon/StarsText"));
        Run("call Menus/Shop ScrollRight", "call Menus/Shop ScrollRight", "call Menus/Shop ScrollLeft");
        Assert.Equal("Female Aviator", Text(Chars + "Title"));
        for (int i = 0; i < 6; i++) Run("call Menus/Shop ScrollRight");
        Assert.Equal("Hotpants", Text(Chars + "Title"));
        // The 40 frames let the scroll finish before the select button acts on the character
        // shown.
        Run("call Menus/Shop ScrollLeft", "frames 40", "call Menus/Shop CharacterSelectButton");
        Assert.Equal(4, GameController.selectedCharacter);
        Assert.Equal(CharacterType.eldiablo, LevelController.selectedCharacter.characterType);
        Assert.StartsWith("4|", GameController.Decrypt(PlayerPrefs.GetString("Store")));
        Run("call Menus/Shop ScrollRight", "call Menus/Shop RentCharacter");
        // Renting takes 60 stars, from 100 down to 40, and selects the rented character 5 as well.
        Assert.Equal(40, GameController.totalStars);
        Assert.True(GameController.isCharacterRented[5]);
        Assert.Equal(5, GameController.selectedCharacter);
        Assert.True(GameController.AchievementsStat[4]);
    }

    [Fact]
    public void PowerupTabShowsTheDataFileAndAnUpgradePaysAndRaisesTheLevel()
    {
        OpenShop(250);
        // Console output is captured while the powerup tab builds, then restored before the
        // asserts, so any logged exception fails the test.
        var log = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        Run("call Menus/Shop TabPU", "seconds 1");
        System.Console.SetOut(console);
        Assert.DoesNotContain("Exception", log.ToString());
        // Switching to the powerup tab hides the character panel, so Find no longer returns it.
        Assert.Null(GameObject.Find("Menus/Shop/Characters"));
        Assert.Equal("Magnetism", Text(Frame + "Magnetism/title"));
        Assert.Equal("Pulls nearby stars towards you.", Text(Frame + "Magnetism/desc"));
        Assert.Equal("Level 0", Text(Frame + "Dailybonus/desc"));
        Assert.Equal("120", Text(Frame + "Destroyer/button/text"));
        Run("call Menus/Shop PowerupMagnetismButton");
        // The first Magnetism level costs 100 (250 down to 150); the next price shown is 200, and
        // one of the level pips is now opaque.
        Assert.Equal(150, GameController.totalStars);
        Assert.Equal(1, GameController.powerupLevels[0]);
        Assert.Equal("200", Text(Frame + "Magnetism/button/text"));
        Assert.Equal(1f, Find<UITexture>(Frame + "Magnetism/levelgroup/filled1").color.a);
        Assert.Equal(0f, Find<UITexture>(Frame + "Magnetism/levelgroup/filled2").color.a);
    }

    [Fact]
    public void PowerupShowsMaxAtLevelFiveWithItsAchievementAndGoesNoFurther()
    {
        // Starting at level 4, a single purchase reaches 5, the maximum.
        GameController.powerupLevels[2] = 4;
        OpenShop(5000);
        Run("call Menus/Shop TabPU", "call Menus/Shop PowerupGodButton");
        int left = GameController.totalStars;
        Assert.Equal(5, GameController.powerupLevels[2]);
        Assert.Equal("MAX", Text(Frame + "God/button/text"));
        Assert.False(Find<UIButton>(Frame + "God/button").enabled);
        Assert.True(GameController.AchievementsStat[7]);
        // A second press at the maximum changes neither the level nor the bank.
        Run("call Menus/Shop PowerupGodButton");
        Assert.Equal(5, GameController.powerupLevels[2]);
        Assert.Equal(left, GameController.totalStars);
    }

    [Fact]
    public void WorldOneSelectsAndWorldTwoIsBoughtOnce()
    {
        OpenShop(3000);
        Run("call Menus/Shop TabWorld", "call Menus/Shop World2Button");
        // World 2 costs 2750, from 3000 down to 250, and is selected on purchase.
        Assert.Equal(250, GameController.totalStars);
        Assert.True(GameController.isWorldBought[1]);
        Assert.Equal(2, GameController.selectedWorld);
        Run("call Menus/Shop World1Button");
        Assert.Equal(1, GameController.selectedWorld);
        // Pressing World 2 again only selects it; the bank stays at 250.
        Run("call Menus/Shop World2Button");
        Assert.Equal(2, GameController.selectedWorld);
        Assert.Equal(250, GameController.totalStars);
        // The saved list marks both worlds as owned.
        Assert.Equal("True|True|", GameController.Decrypt(PlayerPrefs.GetString("StoreIsWorldBought")));
    }

    [Fact]
    public void TooFewStarsChangeNothing()
    {
        GameController.isFullGame = true;
        GameController.starsScoredInLevel[0] = 3;
        OpenShop(99);
        Run("call Menus/Shop ScrollRight");
        // The second character shows a price of 5, but with three level stars the select press
        // leaves character 0 selected.
        Assert.Equal("5", Text(Chars + "button/UnlocksAt/price"));
        Run("call Menus/Shop CharacterSelectButton");
        Assert.Equal(0, GameController.selectedCharacter);
        // With 99 stars, short of Magnetism's 100 and of World 2's price, neither the powerup nor
        // the world is bought and the bank stays at 99.
        Run("call Menus/Shop TabPU", "call Menus/Shop PowerupMagnetismButton", "call Menus/Shop TabWorld", "call Menus/Shop World2Button");
        Assert.Equal(0, GameController.powerupLevels[0]);
        Assert.False(GameController.isWorldBought[1]);
        Assert.Equal(1, GameController.selectedWorld);
        Assert.Equal(99, GameController.totalStars);
    }
}
