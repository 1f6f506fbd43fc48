/*
 * Builds the menu scene in code and fills the fields of mainMenu, INAPP, SignManager and
 * ShopManager. Make creates the Canvas with mainMenu, then calls Language twice to build two sets
 * of main, level-selection and options panels, one per name suffix. It hands them out so that most
 * mainMenu fields take the English set and the Chinese set fills the Chinese fields and the second
 * array entries. The sign and shop panels are built last and point back at the English main panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Scene 1, the main menu, as the scene holds it: the Canvas with mainMenu; the English and Chinese
// main, level-selection and options panels; the sign, shop, exit and loading panels; INAPP; and the
// AdsManager prefab, which mainMenu instantiates.
public static class MenuScene
{
    // The panels of one language.
    class Panels
    {
        /// <summary>
        /// Language fills these fields and Make hands them out to the menu scripts.
        /// </summary>
        public GameObject main, levels, options, freeCoins, noAds, buyAll, moreGames, playHand, levelHand;
        public LevelSelectionButtonsTransition list;
        public Image sound, vibration, control;
    }

    public static void Make()
    {
        GameObject canvas = Build.Obj("Canvas");
        var menu = canvas.AddComponent<mainMenu>();
        menu.buttonSound = canvas.AddComponent<AudioSource>();
        menu.onSprite = Build.Sprite("on");
        menu.offSprite = Build.Sprite("off");
        // The three control sprites are stored in the order tilt, buttons, steering.
        menu.controls = new[] { Build.Sprite("tilt"), Build.Sprite("buttons"), Build.Sprite("steering") };
        menu.BkMusic = Build.Obj("BkMusic", canvas);
        menu.BkMusic.AddComponent<AudioSource>();
        menu.moneyText = Build.Text("Coins", canvas);
        // LoadingPanel starts active while ExitPanel starts hidden.
        menu.LoadingPanel = Build.Ui("LoadingPanel", canvas);
        menu.ExitPanel = Build.Ui("ExitPanel", canvas, false);
        Build.Button("ExitYes", menu.ExitPanel, menu.ExitYesClick);
        Build.Button("ExitNo", menu.ExitPanel, menu.ExitNoClick);
        menu.AdsManagerObj = AdsManagerPrefab();
        var inapp = Build.Obj("INAPP", canvas).AddComponent<INAPP>();

        // The empty suffix gives the English panels the bare names MainMenu, LevelSelection and
        // Options, and the other call makes MainMenuChinese and so on. Both main panels start
        // active.
        Panels english = Language(menu, inapp, canvas, "");
        Panels chinese = Language(menu, inapp, canvas, "Chinese");
        menu.mainMenuPanel = english.main;
        menu.levelSelectionPanel = english.levels;
        menu.optionsPanel = english.options;
        menu.mainMenuPanelChinese = chinese.main;
        menu.levelSelectionPanelChinese = chinese.levels;
        menu.optionsPanelChinese = chinese.options;
        // Only the English option Images and hands reach mainMenu.
        menu.soundSprite = english.sound;
        menu.vibrationSprite = english.vibration;
        menu.controlSprite = english.control;
        menu.playhand = english.playHand;
        menu.lvlhand = english.levelHand;
        menu.moreGameBtn = english.moreGames;
        // Entry 0 is the English FreeCoins button and entry 1 the Chinese one.
        menu.freeMoneyBtn = new[] { english.freeCoins, chinese.freeCoins };
        // Both INAPP fields get the same English list; the Chinese list goes to no INAPP field.
        inapp.levelSelectons = inapp.LvlSelctBtnSCript = english.list;
        inapp.NoAdsBuyBtn = english.noAds;
        inapp.NoAdsBuyBtnChinese = chinese.noAds;
        inapp.BuyAllLevelsbtn = english.buyAll;
        inapp.BuyAllLevelsbtnChinese = chinese.buyAll;

        GameObject signPanel = Build.Ui("SignPanel", canvas, false);
        var sign = signPanel.AddComponent<SignManager>();
        signPanel.AddComponent<SignOnEnable>();
        // The panel is stored both in SignManager and in mainMenu.
        sign.SignPanel = menu.signPanel = signPanel;
        sign.MainMenuPanel = english.main;
        sign.signButton = Build.Button("SignIn", signPanel, sign.signClick);
        sign.doubleSign = Build.Button("DoubleSign", signPanel, sign.doubleSignClick).gameObject;
        Build.Button("CloseSign", signPanel, sign.closeSign);
        // Range(1, 7) makes Day1 to Day7, each with a bg child and a money Text inside a Panel
        // child.
        sign.signItems = Enumerable.Range(1, 7).Select(day =>
        {
            GameObject item = Build.Ui("Day" + day, signPanel);
            Build.Obj("bg", item);
            Build.Text("money", Build.Obj("Panel", item));
            return item;
        }).ToArray();

        GameObject shopPanel = Build.Ui("ShopPanel", canvas, false);
        var shop = shopPanel.AddComponent<ShopManager>();
        shopPanel.AddComponent<ShopOnEnable>();
        shop.mainPanel = english.main;
        menu.shopPanel = shopPanel;
        // These are the same Material objects LevelScene puts on the vehicles, so the shop and the
        // levels share them.
        shop.kcMaterial = LevelScene.TruckMaterial;
        shop.ccMaterial = LevelScene.ForkliftMaterial;
        shop.kacheTextures = Enumerable.Range(1, 4).Select(i => new Texture { name = "truck skin " + i }).ToArray();
        shop.chacheTextures = Enumerable.Range(1, 4).Select(i => new Texture { name = "forklift skin " + i }).ToArray();
        // i runs from 0 to 7 and each lambda keeps its own i, so tapping Skin2/Button calls
        // buySkinByMoney(1).
        shop.items = Enumerable.Range(0, 8).Select(i =>
        {
            GameObject item = Build.Ui("Skin" + (i + 1), shopPanel);
            Build.Text("Text", Build.Ui("Image", item));
            Build.Button("Button", item, () => shop.buySkinByMoney(i));
            Build.Button("use", item, () => shop.useSkinOrByGG(i));
            return item;
        }).ToArray();
        Build.Button("CloseShop", shopPanel, shop.closeShopPanel);
    }

    static Panels Language(mainMenu menu, INAPP inapp, GameObject canvas, string suffix)
    {
        // Child names are the same in both sets, so only the parent tells them apart, as in
        // MainMenuChinese/Play.
        var panels = new Panels { main = Build.Ui("MainMenu" + suffix, canvas) };
        panels.main.AddComponent<MainMenuOnEnable>();
        Build.Button("Play", panels.main, menu.playClick);
        Build.Button("Options", panels.main, menu.optionClick);
        Build.Button("Sign", panels.main, menu.showSignPanel);
        Build.Button("Shop", panels.main, menu.showShopPanel);
        // Exit has two listeners that run in order: ExitBtnClick, then showing ExitPanel.
        Build.Button("Exit", panels.main, menu.ExitBtnClick, () => menu.ExitPanel.SetActive(true));
        panels.moreGames = Build.Button("MoreGames", panels.main, menu.moreClick).gameObject;
        panels.freeCoins = Build.Button("FreeCoins", panels.main).gameObject;
        panels.noAds = Build.Button("NoAds", panels.main).gameObject;
        panels.playHand = Build.Ui("PlayHand", panels.main);

        panels.levels = Build.Ui("LevelSelection" + suffix, canvas, false);
        var unlock = panels.levels.AddComponent<LevelOnEnable>();
        // openLevel(2) asks for scene 2, which Host builds as level 1.
        Build.Button("Level1", panels.levels, () => menu.openLevel(2));
        panels.list = Build.Obj("LevelList", panels.levels).AddComponent<LevelSelectionButtonsTransition>();
        panels.list.lockedSprite = Build.Sprite("locked");
        panels.list.buttonSprite = Build.Sprite("level");
        // Range(2, 11) yields levels 2 to 12. Each button opens scene level + 1, so Level5 opens
        // scene 6, which is level 5.
        panels.list.btns = Enumerable.Range(2, 11).Select(level =>
        {
            Button button = Build.Button("Level" + level, panels.list.gameObject, () => menu.openLevel(level + 1));
            button.gameObject.AddComponent<AudioSource>();
            button.GetComponent<RectTransform>().offsetMin = new Vector2(300, 0);
            return button;
        }).ToArray();
        // buttons and btnsText are parallel to btns, so index k in each belongs to the same level
        // button.
        panels.list.buttons = panels.list.btns.Select(b => b.GetComponent<RectTransform>()).ToArray();
        panels.list.btnsText = panels.list.btns.Select(b => b.transform.Find("Text").GetComponent<Text>()).ToArray();
        // Each set's Unlock button calls the unLockButton of that same set's list.
        unlock.Unlock = Build.Button("Unlock", panels.levels, panels.list.unLockButton).gameObject;
        panels.buyAll = Build.Button("BuyAllLevels", panels.levels, inapp.BuyAllLevelsProduct_Click).gameObject;
        Build.Button("Back", panels.levels, menu.backtoMenuClick);
        panels.levelHand = Build.Ui("LevelHand", panels.levels);

        panels.options = Build.Ui("Options" + suffix, canvas, false);
        panels.options.AddComponent<OptionsOnEnable>();
        panels.sound = Build.Button("Sound", panels.options, menu.togglesoundButtonClick).GetComponent<Image>();
        panels.vibration = Build.Button("Vibration", panels.options, menu.togglevibrationButtonClick).GetComponent<Image>();
        panels.control = Build.Ui("Control", panels.options).GetComponent<Image>();
        Build.Button("NextControl", panels.options, menu.nextControlClick);
        Build.Button("PrevControl", panels.options, menu.prevControlClick);
        Build.Button("Back", panels.options, menu.backtoMenuClick);
        return panels;
    }

    // An asset, not a live object: its scripts run only in the copy that mainMenu instantiates.
    static GameObject AdsManagerPrefab()
    {
        // addMoneyGG1 is given two slots that are left null, while the other two arrays are empty.
        GameObject prefab = Build.Obj("AdsManager");
        var ads = prefab.AddComponent<AdsManager>();
        ads.addMoneyGG1 = new GameObject[2];
        ads.addMoneyGG2 = new GameObject[0];
        ads.moneyTexts = new Text[0];
        Engine.MakeAsset(prefab);
        return prefab;
    }
}
