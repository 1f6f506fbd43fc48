/*
 * Drives the main menu through scripted taps, waits, back presses and messages sent to named
 * objects, then checks saved preferences, which objects exist, the loaded scene number and the
 * printed lines. Every test begins with Start and carries on with Play or Now. Several tests use
 * Relaunch to see what a fresh start keeps from the saved preferences. Preferences written before
 * Start set up earlier progress. Scene 1 is the menu, and level N loads scene N + 1, as the level
 * selection tests show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Start_OpensTheMenuWithOneKeptAdsManagerAndTheSavedSettings()
    {
        // Sound 1 means muted here, so the sprite reads "off" and the music is inactive. Vibration
        // 1 shows "on", controls 2 shows the steering sprite and handpointer 1 hides the hand.
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetInt("vibration", 1);
        PlayerPrefs.SetInt("controls", 2);
        PlayerPrefs.SetInt("handpointer", 1);
        Start();

        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("MainMenuChinese"));
        Assert.NotNull(Find("LoadingPanel"));
        // The loading overlay is up right after Start and is gone one second later.
        Play("wait 1");
        Assert.Null(Find("LoadingPanel"));
        Assert.True(Printed("[android] getGGType"));
        Assert.Equal("off", Menu.soundSprite.sprite.name);
        Assert.False(Menu.BkMusic.activeSelf);
        Assert.Equal("on", Menu.vibrationSprite.sprite.name);
        Assert.Equal("steering", Menu.controlSprite.sprite.name);
        Assert.False(Menu.playhand.activeSelf);

        // Going into level 1 and back to the menu through pause must neither build a second
        // AdsManager nor ask Android for the ad type again, so both counts stay at one.
        Play("tap Play; tap Level1; wait 0.1; tap Pause; tap Menu; wait 0.1");
        Assert.Equal(1, Scene);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdsManager>());
        Assert.Equal(1, Count("[android] getGGType"));
    }

    [Fact]
    public void Start_InChinese_ShowsTheChinesePanels()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The UI culture is switched only while the start script runs and is put back in finally,
        // so a failing start cannot leave later tests in Chinese.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            Start("wait 1; tap Play");
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }

        Assert.Null(Find("MainMenu"));
        Assert.NotNull(Find("LevelSelectionChinese"));
        Assert.Null(Find("LevelSelection"));
        Assert.Equal(1, PlayerPrefs.GetInt("language"));
    }

    [Fact]
    public void Play_OpensLevelSelection_AndBackReturnsWithTheLoadingOverlayUnlessFromOptions()
    {
        Start("wait 1; tap Play");
        Assert.NotNull(Find("LevelSelection"));
        Assert.Null(Find("MainMenu"));

        // Back from the level list shows the loading overlay at once, and 0.1 s later the menu is
        // back without it. Back from Options, checked right after the tap, skips the overlay.
        Now("tap Back");
        Assert.NotNull(Find("LoadingPanel"));
        Play("wait 0.1");
        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("LevelSelection"));
        Assert.Null(Find("LoadingPanel"));

        Play("tap Options");
        Now("tap Back");
        Assert.Null(Find("LoadingPanel"));
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void Options_SwitchSoundVibrationAndControls_AndTheNextStartRestoresThem()
    {
        // Controls cycle through three modes and wrap both ways. From nothing saved, PrevControl
        // gives 2, NextControl from 2 gives 0, and the last PrevControl goes back to 2 before the
        // relaunch.
        Start("wait 1; tap Options; tap Sound; tap Vibration; tap PrevControl");
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.False(Menu.BkMusic.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("vibration"));
        Assert.Equal(2, PlayerPrefs.GetInt("controls"));
        Play("tap NextControl");
        Assert.Equal(0, PlayerPrefs.GetInt("controls"));
        Play("tap PrevControl");

        Relaunch("wait 1");
        Assert.False(Menu.soundOn);
        Assert.True(Menu.vibrationOn);
        Assert.Equal(2, Menu.control);
        Assert.Equal("steering", Menu.controlSprite.sprite.name);
    }

    [Fact]
    public void LevelSelection_SlidesInItsButtons_AndOpensOnlyTheOpenLevels()
    {
        // With level 3 saved, levels 1 to 3 are open: Level4 leaves the game in scene 1, while
        // Level3 loads scene 4.
        PlayerPrefs.SetInt("level", 3);
        Start("tap Play; wait 5");
        var list = UnityEngine.Object.FindObjectOfType<LevelSelectionButtonsTransition>();
        // Five seconds is enough for every button to finish sliding to offset 0. The button at
        // index 10 still plays its sound, and index 9 no longer does.
        Assert.All(list.buttons, b => Assert.Equal(0f, b.offsetMin.x));
        Assert.True(list.buttons[10].GetComponent<AudioSource>().isPlaying);
        Assert.False(list.buttons[9].GetComponent<AudioSource>().isPlaying);

        Play("tap Level4; wait 0.1");
        Assert.Equal(1, Scene);
        Play("tap Level3; wait 0.1");
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void LevelSelection_WithNothingSaved_LocksAllButLevel1()
    {
        // With no level saved, Level2 stays in the menu scene and Level1 loads scene 2.
        Start("tap Play; tap Level2; wait 0.1");
        Assert.Equal(1, Scene);
        Assert.False(UnityEngine.Object.FindObjectOfType<LevelSelectionButtonsTransition>().btnsText[0].enabled);
        Play("tap Level1; wait 0.1");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void UnlockByAd_AsksForAdType3AndTheReplyOpensOneMoreLevel()
    {
        // Unlocking by ad asks Android for an ad of type 3 and shows a toast. The reply arrives as
        // the UnlockAllLevels message to LevelList, which saves level 2, not every level: Level3
        // stays locked, Level2 loads scene 3, and a relaunch keeps it.
        Start("send AdsManager setGGType 3; tap Play; tap Unlock");
        Assert.True(Printed("[android] showad ggtp=3"));
        Assert.True(Printed("[toast] 点击广告解锁一个关卡"));

        Play("send LevelList UnlockAllLevels; tap Level3; wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.True(Printed("[toast] 已成功解锁关卡"));
        Assert.Equal(1, Scene);
        Play("tap Level2; wait 0.1");
        Assert.Equal(3, Scene);

        Relaunch("tap Play; tap Level2; wait 0.1");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void UnlockButton_ShowsOnlyForAdType3UntilEveryLevelIsOpen()
    {
        // Ad type 2 leaves no Unlock button, and with level 12 saved even ad type 3 hides it.
        Start("send AdsManager setGGType 2; tap Play; wait 0.1");
        Assert.Null(Find("Unlock"));
        PlayerPrefs.SetInt("level", 12);
        Relaunch("send AdsManager setGGType 3; tap Play; wait 0.1");
        Assert.Null(Find("Unlock"));
    }

    [Fact]
    public void BuyAllLevels_SetsLevel5AndLocksTheListFromThere_AndABoughtButtonStaysHidden()
    {
        // With level 8 saved, buying all levels writes level 5 and shows an ad of type 3.
        // Afterwards Level6 stays locked and Level5 loads scene 6.
        PlayerPrefs.SetInt("level", 8);
        Start("tap Play; tap BuyAllLevels");
        Assert.Equal(5, PlayerPrefs.GetInt("level"));
        Assert.True(Printed("[android] showad ggtp=3"));
        Play("tap Level6; wait 0.1");
        Assert.Equal(1, Scene);
        Play("tap Level5; wait 0.1");
        Assert.Equal(6, Scene);

        PlayerPrefs.SetInt("UnlockAllLevels", 1);
        PlayerPrefs.SetInt("NoAdsPurchase", 1);
        // With both purchase flags saved, the relaunched level list shows neither the BuyAllLevels
        // nor the NoAds button.
        Relaunch("tap Play");
        Assert.Null(Find("BuyAllLevels"));
        Assert.Null(Find("NoAds"));
    }

    /// <summary>
    /// Builds a product whose definition uses the same text as its id and its store-specific id.
    /// </summary>
    static Product Product(string id) => new Product(new ProductDefinition(id, id));

    [Fact]
    public void StoreReplies_GrantTheKnownProducts_AndLogTheRest()
    {
        Start("tap Play");
        var inapp = UnityEngine.Object.FindObjectOfType<INAPP>();

        // Store replies are fed straight to INAPP without initializing the store first.
        inapp.ProcessPurchase(new PurchaseEventArgs(Product(INAPP.NoAdsid)));
        Assert.Equal(1, PlayerPrefs.GetInt("NoAdsPurchase"));
        Assert.False(inapp.NoAdsBuyBtn.activeSelf);
        Assert.False(inapp.NoAdsBuyBtnChinese.activeSelf);

        // The unlock-all product sets its flag, saves level 2 and removes the BuyAllLevels button.
        inapp.ProcessPurchase(new PurchaseEventArgs(Product(INAPP.UnlockAllAllLevelsid)));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockAllLevels"));
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.Null(Find("BuyAllLevels"));

        // An unknown product is still reported Complete and is only logged. A failed purchase and
        // a restore before initialization are likewise only printed.
        Assert.Equal(PurchaseProcessingResult.Complete, inapp.ProcessPurchase(new PurchaseEventArgs(Product("coins"))));
        Assert.True(Printed("ProcessPurchase: FAIL. Unrecognized product: 'coins'"));
        inapp.OnPurchaseFailed(Product("coins"), PurchaseFailureReason.UserCancelled);
        Assert.True(Printed("OnPurchaseFailed: FAIL. Product: 'coins', PurchaseFailureReason: UserCancelled"));
        inapp.RestorePurchases();
        Assert.True(Printed("RestorePurchases FAIL. Not initialized."));
    }

    [Fact]
    public void SignIn_AddsTheDaysCoinsAndGreysTheButton_AndDoubleSignPaysTwice()
    {
        // Day 1 of sign-in pays 100 coins, sets signNum to 1 and disables the SignIn button.
        Start("wait 1; tap Sign; tap SignIn");
        Assert.Equal(100, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.Equal(1, PlayerPrefs.GetInt("signNum"));
        Assert.False(Find("SignIn").GetComponent<UnityEngine.UI.Button>().interactable);

        // Moving signTime back a day makes day 2 due. The double sign asks for an ad of type 2,
        // and its reply pays twice day 2's 200 coins, so the total is 100 + 400 = 500.
        PlayerPrefs.SetString("signTime", Yesterday);
        Relaunch("send AdsManager setGGType 2; tap Sign; tap DoubleSign");
        Assert.True(Printed("[android] showad ggtp=2"));
        Play("send SignPanel doubleSignClickHandler");
        Assert.Equal(100 + 2 * 200, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.True(Printed("[toast] 已成功获得奖励"));
    }

    /// <summary>
    /// Keeps the text before the first space of yesterday in the current culture's default format,
    /// which drops the time.
    /// </summary>
    static string Yesterday => DateTime.Today.AddDays(-1).ToString().Split(' ')[0];

    [Fact]
    public void SignIn_CountsTheDays_AndStartsOverAfterDay7()
    {
        // With four days signed, day 5 shows the qiandao3 sprite and day 4 its bg, and signing
        // pays day 5's 800 coins.
        PlayerPrefs.SetString("signTime", Yesterday);
        PlayerPrefs.SetInt("signNum", 4);
        Start("tap Sign");
        Assert.Equal("qiandao3", Find("Day5").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(Find("Day4").transform.Find("bg").gameObject.activeSelf);
        Play("tap SignIn");
        Assert.Equal(800, PlayerPrefs.GetInt(AdsManager.Money));

        PlayerPrefs.SetString("signTime", Yesterday);
        // After day 7 the count starts over: signing sets signNum to 1 and pays day 1's 100 coins,
        // giving 800 + 100.
        PlayerPrefs.SetInt("signNum", 7);
        Relaunch("tap Sign; tap SignIn");
        Assert.Equal(1, PlayerPrefs.GetInt("signNum"));
        Assert.Equal(800 + 100, PlayerPrefs.GetInt(AdsManager.Money));
    }

    [Fact]
    public void Shop_BuysWithEnoughCoins_UsesOwnedSkins_AndOwnsOneByAd()
    {
        PlayerPrefs.SetInt(AdsManager.Money, 2500);
        // Skin2 costs 2000, so 2500 leaves 500, which is too little for Skin3, and that attempt
        // changes nothing. Of the eight ownership entries, indices 0 to 3 are truck skins and 4 to
        // 7 forklift skins. Entries 0 and 4 start owned, and buying Skin2 sets index 1.
        Start("send AdsManager setGGType 3; tap Shop; tap Skin2/Button");
        Assert.Equal(500, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.True(Printed("[toast] 购买成功!"));
        Play("tap Skin3/Button");
        Assert.Equal(500, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.True(Printed("[toast] 金钱不足,购买失败!"));
        Assert.Equal("true,true,false,false,true,false,false,false", PlayerPrefs.GetString("skinIsHaveGoodsMoney"));

        Play("tap Skin2/use");
        Assert.Equal("truck skin 2", LevelScene.TruckMaterial.mainTexture.name);

        // Using an unowned skin asks Android for its ad with the zero-based index, so Skin3 sends
        // skinID=2. The ShopPanel reply with 2 then marks index 2 as owned.
        Play("tap Skin3/use");
        Assert.True(Printed("[android] showadOfSkin skinID=2"));
        Play("send ShopPanel haveSkinByGGHandler 2");
        Assert.Equal("true,true,true,false,true,false,false,false", PlayerPrefs.GetString("skinIsHaveGoodsMoney"));
    }

    [Fact]
    public void Shop_KeepsOneSkinInUseForEachVehicle()
    {
        // Indices 0, 1, 2, 4 and 5 are owned. Using Skin3 and then Skin2 leaves only index 1 in
        // use among the truck skins, and Skin6 replaces index 4 with 5 for the forklift.
        PlayerPrefs.SetString("skinIsHaveGoodsMoney", "true,true,true,false,true,true,false,false");
        Start("tap Shop; tap Skin3/use; tap Skin2/use; tap Skin6/use");
        Assert.Equal("false,true,false,false,false,true,false,false", PlayerPrefs.GetString("skinIsUseGoods"));
        Assert.Equal("truck skin 2", LevelScene.TruckMaterial.mainTexture.name);
        Assert.Equal("forklift skin 2", LevelScene.ForkliftMaterial.mainTexture.name);
    }

    [Fact]
    public void FreeCoins_AskForAnAd_AndTheReplyAdds500ThenWaits60Seconds()
    {
        // The free-coins button asks for an ad of type 1 even with ad type 2 set. After paying 500
        // coins it hides for 60 seconds.
        Start("send AdsManager setGGType 2; wait 0.5; tap FreeCoins");
        Assert.True(Printed("[android] showad ggtp=1"));
        Assert.True(Printed("[toast] 点击装广告领取500钞票"));

        Play("send AdsManager addCoinsHandler; wait 0.5");
        Assert.Equal(500, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.Equal("500", Menu.moneyText.text);
        Assert.True(Printed("[toast] 成功领取500钞票"));
        Assert.Null(Find("FreeCoins"));
        Play("wait 60");
        Assert.NotNull(Find("FreeCoins"));
    }

    [Fact]
    public void FreeCoins_HideForOtherAdTypesAndAfterFiveADay()
    {
        // Ad type 1 shows no free-coins button, and once addMoneyByGG reaches 5 the button stays
        // hidden even for ad type 3.
        Start("send AdsManager setGGType 1; wait 0.5");
        Assert.Null(Find("FreeCoins"));
        PlayerPrefs.SetInt(AdsManager.addMoneyByGG, 5);
        Relaunch("send AdsManager setGGType 3; wait 0.5");
        Assert.Null(Find("FreeCoins"));
    }

    [Fact]
    public void AdTypeReply_SetsTheTypeAndMoreGames_AndToastsAndMoreGamesReachAndroid()
    {
        // Ad type 1 hides MoreGames, and switching to 3 brings it back. Toast 4 prints its
        // message, and tapping MoreGames reaches Android.
        Start("send AdsManager setGGType 1");
        Assert.Equal(1, AdsManager.ggType);
        Assert.Null(Find("MoreGames"));
        Play("send AdsManager setGGType 3; send AdsManager setToast 4; tap MoreGames");
        Assert.True(Printed("[toast] 未成功点击安装广告无法增加时间!"));
        Assert.True(Printed("[android] moreGame"));
    }

    // Ad type 3 shows one at each opening (objective, pause, menu, options, menu, sign, menu, shop);
    // the sign and pause panels ask twice.
    [Fact]
    public void Interstitials_ShowWhenPanelsOpen()
    {
        Start("send AdsManager setGGType 3; tap Play");
        var ads = new List<int>();
        foreach (string opening in new[] { "tap Level1; wait 0.1", "wait 1; tap Pause", "tap Menu; wait 0.1", "tap Options", "back", "tap Sign", "back", "tap Shop" })
        {
            // Counts the interstitials each step adds by taking the difference around it.
            int before = Count(Interstitial);
            Play(opening);
            ads.Add(Count(Interstitial) - before);
        }
        Assert.Equal(new[] { 1, 2, 1, 1, 1, 2, 1, 1 }, ads);
    }

    /// <summary>
    /// Over three openings of the level list, ad type 1 shows an interstitial only on the third
    /// opening, type 2 only on the second, and type 3 on each.
    /// </summary>
    [Theory]
    [InlineData(1, new[] { 0, 0, 1 })]
    [InlineData(2, new[] { 0, 1, 0 })]
    [InlineData(3, new[] { 1, 1, 1 })]
    public void Interstitials_OnTheLevelList_FollowTheCountOfTheAdType(int adType, int[] adsPerOpening)
    {
        Start("send AdsManager setGGType " + adType + "; wait 1");
        var ads = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            int before = Count(Interstitial);
            Play("tap Play");
            ads.Add(Count(Interstitial) - before);
            Play("tap Back");
        }
        Assert.Equal(adsPerOpening, ads);
    }

    [Fact]
    public void BackKey_ClosesTheOpenPanel_AndOnTheMenuAsksToExit()
    {
        Start("send AdsManager setGGType 1; wait 1");
        // Back closes each panel and returns to the main menu with none of the four panels active.
        // The panel name labels a failure.
        foreach (string panel in new[] { "Play", "Options", "Sign", "Shop" })
        {
            Play("tap " + panel + "; wait 0.1; back");
            Assert.NotNull(Find("MainMenu"));
            Assert.False(Menu.levelSelectionPanel.activeSelf || Menu.optionsPanel.activeSelf || Menu.signPanel.activeSelf || Menu.shopPanel.activeSelf, panel);
        }
        // Back on the main menu prints exitGame and adds one interstitial. ExitNo closes the exit
        // panel, and ExitYes quits.
        int ads = Count(Interstitial);
        Play("back");
        Assert.True(Printed("[android] exitGame"));
        Assert.Equal(ads + 1, Count(Interstitial));

        Play("tap Exit; tap ExitNo");
        Assert.Null(Find("ExitPanel"));
        Play("tap Exit; tap ExitYes");
        Assert.True(Printed("[application] Quit"));
    }
}
