// The menus half of scene 0: the menu groups under MyMenuHandler (root "Menus"), the HUD, shop, level select,
// popups, full-game and daily bonus screens, and the controller status canvas, named as their scripts Find them.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class SceneMenus
{
    /// <summary>
    /// Finds or makes the object at path (SceneKit.Make creates any missing ones on the way) and
    /// sets only that last object's own active flag. Objects made on the way stay active. Children
    /// of an inactive group keep their own flag on but stay hidden until the group is shown.
    /// </summary>
    static GameObject Go(GameObject parent, string path, bool active = true)
    {
        GameObject go = SceneKit.Make(parent, path);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Reuses a component already on an object, so listing a path twice, or again after Label, adds
    /// no second copy.
    /// </summary>
    static void Add<T>(GameObject parent, params string[] paths) where T : Component
    {
        foreach (string p in paths) SceneKit.Add<T>(parent, p);
    }

    /// <summary>
    /// Because the label is reused, a later call on the same path overwrites its text; with no text
    /// given it is left empty.
    /// </summary>
    static UILabel Label(GameObject parent, string path, string text = "")
    {
        UILabel l = SceneKit.Add<UILabel>(parent, path);
        l.text = text;
        return l;
    }

    // A cheat slider: "<name>/Slider" with its steps and the "<name>/number" label beside it.
    static void Slider(GameObject parent, string name, int steps, string text)
    {
        SceneKit.Add<UISlider>(parent, name + "/Slider").numberOfSteps = steps;
        Label(parent, name + "/number", text);
    }

    /// <summary>
    /// Builds everything under one root, Menus, with MainMenu the only group left active. Each
    /// group is stored on MyMenuHandler as soon as it is made, because later steps read those
    /// fields back: levelScreen reads levelSelectGroup.
    /// </summary>
    public static void Build()
    {
        GameObject root = new GameObject("Menus");
        MyMenuHandler menu = root.AddComponent<MyMenuHandler>();

        GameObject main = Go(root, "MainMenu");
        menu.mainMenuGroup = main;
        menu.premiumEditionLabel = Label(main, "PremiumEdition", "PREMIUM EDITION").gameObject;
        menu.notificationBadge = Go(main, "NotificationBadge").transform;
        Label(menu.notificationBadge.gameObject, "Label", "0");
        BuildDailyBonus(Go(main, "DailyBonus"));

        menu.OptionsGroup = Go(root, "Options", false);
        Add<UISlider>(menu.OptionsGroup, "Sound/Slider", "Music/Slider");
        menu.CreditsGroup = Go(root, "Credits", false);
        menu.BackstoryGroup = Go(root, "Story", false);
        menu.resetGameConfirmationPopup = Go(root, "ResetPopup", false);
        menu.NotifyPopup = Go(root, "NotifyPopup", false);
        Label(menu.NotifyPopup, "text");
        menu.confirmPopup = Go(root, "ConfirmPopup", false);
        Label(menu.confirmPopup, "text");

        menu.HUDGroup = Go(root, "HUD", false);
        Add<UI2DSprite>(menu.HUDGroup, "Progress/Fill");
        Add<UILabel>(menu.HUDGroup, "LevelNumber", "PatternName");
        root.AddComponent<HUDDisplayer>().hudGroup = menu.HUDGroup;
        menu.pauseGroup = Go(root, "Pause", false);
        Add<UI2DSprite>(menu.pauseGroup, "Progress/Fill");

        menu.levelSelectGroup = Go(root, "LevelSelect", false);
        // Buttons are named 0 to 23 because LevelSelectUI parses each name with int.Parse as the
        // level index. The label shows the number one higher, so button 0 reads 1.
        for (int i = 0; i < 24; i++)
        {
            GameObject b = Go(menu.levelSelectGroup, i.ToString());
            b.AddComponent<LevelButton>();
            Label(b, "Label", (i + 1).ToString());
            foreach (string p in new[] { "StarBG", "Star/StarOne", "Star/StarTwo", "Star/StarThree", "Lock" }) Go(b, p);
        }
        // Added while the group is inactive, so its OnEnable, which locks or unlocks these
        // buttons, first runs when the level select is shown, after all 24 buttons exist.
        menu.levelSelectGroup.AddComponent<LevelSelectUI>();

        menu.shopGroup = BuildShop(root);

        menu.successGroup = Go(root, "Success", false);
        menu.successGroup.AddComponent<UIPanel>();
        Add<UILabel>(menu.successGroup, "Title/text", "StarsPC");
        // The message label is built hidden, and its own flag stays off even once Success is
        // shown.
        Label(menu.successGroup, "Message").gameObject.SetActive(false);
        foreach (string p in new[] { "NextLevel", "StarsCollected/StarOne", "StarsCollected/StarTwo", "StarsCollected/StarThree" }) Go(menu.successGroup, p);

        menu.faliureGroup = Go(root, "Failure", false);
        menu.faliureGroup.AddComponent<UIPanel>();
        Label(menu.faliureGroup, "Title/text");
        Add<UI2DSprite>(menu.faliureGroup, "LevelProgress/DistanceCompleted");
        GameObject cont = Go(menu.faliureGroup, "Continue");
        Label(cont, "Counter");
        Continue c = cont.AddComponent<Continue>();
        c.adButton = Go(cont, "VideoButton");
        c.starsButton = Go(cont, "StarsButton");
        Label(c.starsButton, "StarsText", "100");

        menu.cheatMenuGroup = Go(root, "CheatMenu", false);
        SceneKit.Add<UIToggle>(menu.cheatMenuGroup, "CheatToggle");
        // Elements is inactive inside the inactive CheatMenu, so its sliders stay hidden when the
        // cheat menu opens until Elements itself is turned on.
        menu.allElementsInCheatMenu = Go(menu.cheatMenuGroup, "Elements", false);
        // The patch slider gets Scene.PatchCount steps and its label starts at 1. The spline
        // slider below gets three steps and its label starts at EASY.
        Slider(menu.allElementsInCheatMenu, "Patch", Scene.PatchCount, "1");
        Slider(menu.allElementsInCheatMenu, "Spline", 3, "EASY");

        menu.IAPScreen = Go(root, "FullGame", false);
        PurchasePopUpUI iap = menu.IAPScreen.AddComponent<PurchasePopUpUI>();
        iap.content = Go(menu.IAPScreen, "Content");
        iap.minPlayerSize = Go(iap.content, "MinPlayerSize").transform;
        iap.maxPlayerSize = Go(iap.content, "MaxPlayerSize").transform;
        iap.minToggleSize = Go(iap.content, "MinToggleSize").transform;
        iap.maxToggleSize = Go(iap.content, "MaxToggleSize").transform;
        iap.videoPlayer = SceneKit.Add<VideoPlayer>(iap.minPlayerSize.gameObject, "Video");
        iap.screenSizeToggleBtn = SceneKit.Add<UITexture>(iap.content, "SizeToggle");
        // Both size icons are blank 2×2 textures from SceneKit.Tex.
        iap.minimizeIcon = SceneKit.Tex("minimize");
        iap.maximizeIcon = SceneKit.Tex("maximize");
        iap.price = Label(iap.content, "Price", "BUY");
        iap.videoCam = Go(menu.IAPScreen, "VideoCam");
        // Must come after levelSelectGroup is assigned, or this would store null.
        iap.levelScreen = menu.levelSelectGroup;

        // The controller status canvas is a root of its own, outside Menus, and serves as its own
        // statusCanvas.
        GameObject status = new GameObject("ControllerStatus");
        GVRControllerStatus gs = status.AddComponent<GVRControllerStatus>();
        gs.statusCanvas = status;
        gs.statusText = SceneKit.Add<Text>(status, "StatusText");
        gs.fps = SceneKit.Add<Text>(status, "FpsText");
        // FramesPerSecond sits on the same object as the GUIText made for it.
        SceneKit.Add<GUIText>(status, "FramesPerSecond").gameObject.AddComponent<FramesPerSecond>();
    }

    static void BuildDailyBonus(GameObject db)
    {
        DailyBonusScreen s = db.AddComponent<DailyBonusScreen>();
        // Each day gets title, today and stars labels and a tick. Days 1 to 4 get one normal and
        // one selected background, and day 5 gets two of each.
        for (int d = 1; d <= 5; d++)
        {
            string g = "DayGroup" + d + "/";
            Add<UILabel>(db, g + "DayTitle", g + "Today", g + "Stars");
            Add<UITexture>(db, g + "Tick");
            if (d < 5) Add<UITexture>(db, g + "bgnormal", g + "bgselected");
            else Add<UITexture>(db, g + "bgnormal1", g + "bgnormal2", g + "bgselected1", g + "bgselected2");
        }
        // Overwrites the empty text the loop gave day 5's stars label, reusing that same UILabel.
        Label(db, "DayGroup5/Stars", "???");
        Go(db, "DayGroup5/BagsGroup/glow");
        Add<UILabel>(db, "NextGroup/Time", "NextGroup/NextBonus", "NextGroup/NextReward", "NextGroup/Stars");
        Add<UITexture>(db, "NextGroup/Star");
        Go(db, "NextGroup/glow");
        s.BagsGroup = new GameObject[5];
        // BagsGroup[i] holds Bag(i + 1), so index 0 is Bag1; all five bags start hidden.
        for (int i = 0; i < 5; i++) s.BagsGroup[i] = Go(db, "NextGroup/Bags/Bag" + (i + 1), false);
    }

    // Shop: screenTransforms [0] powerups, [1] characters, [2] worlds, each with its tab.
    static GameObject BuildShop(GameObject root)
    {
        GameObject shop = Go(root, "Shop", false);
        Label(shop, "StarsIcon/StarsText", "0");
        string[] names = { "Powerups", "Characters", "Worlds" };
        // screens and tabs share their index with names: 0 is Powerups, 1 is Characters, 2 is
        // Worlds.
        Transform[] screens = new Transform[3], tabs = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            screens[i] = Go(shop, names[i]).transform;
            GameObject tab = Go(shop, "Tabs/" + names[i]);
            tab.AddComponent<UIButton>();
            Add<UITexture>(tab, "activeBG", "inactiveBG");
            tabs[i] = tab.transform;
        }
        foreach (string f in new[] { "Magnetism", "Destroyer", "God", "Dailybonus" })
        {
            GameObject frame = Go(screens[0].gameObject, "PUFrames/Frame" + f);
            Add<UILabel>(frame, "title", "desc", "button/text");
            Add<UIButton>(frame, "button");
            Add<UITexture>(frame, "button/star");
            // Five filled and five empty level marks, numbered 1 to 5.
            for (int i = 1; i <= 5; i++) Add<UITexture>(frame, "levelgroup/filled" + i, "levelgroup/empty" + i);
        }
        GameObject chars = screens[1].gameObject;
        Add<UILabel>(chars, "Title", "desc", "button/UnlocksAt/price", "button/select");
        Add<UIButton>(chars, "button");
        Add<UITexture>(chars, "button/tick", "button/lock");
        Go(chars, "button/AvailableInFullGame");
        // Six characters, each with a grid entry and an animated model, named char1 to char6.
        for (int i = 1; i <= 6; i++)
        {
            Go(chars, "CharSelect/grid/char" + i);
            Go(chars, "CharacterBase/AnimatedCharacters/char" + i);
        }
        // Added after the six grid children exist and under the inactive shop, so its OnEnable
        // runs only once the shop is shown.
        Add<UICenterOnChild>(chars, "CharSelect/grid");

        // Shop's Awake and OnEnable wait until the inactive shop is first activated, so the fields
        // set below are in place by then.
        Shop s = shop.AddComponent<Shop>();
        s.screenTransforms = screens;
        s.tabGroupTransforms = tabs;
        s.selectedCharacterTick = Go(chars, "SelectedTick").transform;
        s.loadingGroup = Go(shop, "Loading", false);
        Label(s.loadingGroup, "LoadingText");
        return shop;
    }
}
