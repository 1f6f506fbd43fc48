/*
 * Plays each level scene through Host command scripts and checks the outcome in printed log lines,
 * PlayerPrefs, the time scale and the objects GameObject.Find can still reach. Most tests open a
 * level with StartLevel and dismiss each objective panel with OK. They then play trigger entries,
 * moves and held buttons in the order the level's tasks expect, and the waits give panels, fades
 * and timers game time to run. Completion tests end with AssertCompleted, which also requires that
 * nothing was printed under [error] or [host].
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Holds ForkUp for three seconds of game time and is played after a pallet handle has been
    /// entered; Level 5 holds the button for only 1.5 seconds.
    /// </summary>
    const string RaiseFork = "hold ForkUp; wait 3; release ForkUp";

    [Fact]
    public void LevelStart_FadesTheObjectiveInAndPauses_OkResumes()
    {
        // Ad type 1 is set through AdsManager before the menu is used, and exactly one
        // interstitial has been printed by the time the level has loaded.
        StartLevel(2, 1);
        Assert.True(Printed("[analytics] level_start2 level_num=2"));
        Assert.Equal(1, Count(Interstitial));
        // While the objective panel is up, time is stopped at timeScale 0, yet the music keeps
        // playing and the listener is not paused, so stopping time does not silence audio.
        Play("wait 3");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("OK"));
        Assert.True(Manager.backgroundMusic.isPlaying);
        Assert.False(AudioListener.pause);
        Assert.Equal("next", Find("Next").GetComponent<UnityEngine.UI.Image>().sprite.name);

        Play("tap OK; wait 3");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("ObjectivePanel"));
        Assert.False(Manager.objectivePaneldisplaying);
        Assert.NotNull(Find("MobileButtons"));
    }

    [Fact]
    public void LevelStart_WithSoundOff_KeepsTheMusicSilent()
    {
        // With sound set to 1 before launch, the level starts muted: the music is not playing and
        // AudioListener.pause is set.
        PlayerPrefs.SetInt("sound", 1);
        StartLevel(1);
        Play("wait 1");
        Assert.False(Manager.backgroundMusic.isPlaying);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void Timer_TurnsRedAt30_AddTimeByAd_AndFailsAtZero()
    {
        StartLevel(3, 2);
        Play(OK + "; wait 147");
        Assert.Equal(Color.white, Manager.timerText.color);
        // The timer text is still white 150 seconds after OK is tapped (the trailing wait 3 plus
        // 147) and red at 152.5, so the colour switch falls inside that window.
        Play("wait 2.5");
        Assert.Equal(Color.red, Manager.timerText.color);
        Assert.True(Manager.timerPulsing.enabled);

        // The remaining time is read before the ad. Tapping AddTime only requests ad type 4 and
        // shows the toast; the 30 seconds arrive with the addTime message. The lower bound leaves
        // 0.1 second for the frame Play runs after that message.
        float left = Manager.CarBustedtimer;
        Play("tap AddTime");
        Assert.True(Printed("[android] showad ggtp=4"));
        Assert.True(Printed("[toast] 点击广告免费增加游戏时间"));
        Play("send AdsManager addTime");
        Assert.InRange(Manager.CarBustedtimer, left + 29.9f, left + 30f);
        // setTimeOne brings timeScale back to 1 even though Pause was tapped just before.
        Play("tap Pause; send AdsManager setTimeOne");
        Assert.Equal(1f, Time.timeScale);

        Play("wait 61");
        Assert.True(Printed("[analytics] level_failed3 level_num=3"));
        Assert.True(Manager.levelFailed);
    }

    [Fact]
    public void Timer_WithTheRewardDialogue_NoFailsTheLevel()
    {
        // With checkAds set, the timer running out opens RewardDialogue instead of failing the
        // level, and level_failed is logged only after No is tapped.
        PlayerPrefs.SetInt("checkAds", 1);
        StartLevel(3);
        Play(OK + "; wait 180");
        Assert.NotNull(Find("RewardDialogue"));
        Assert.False(Manager.levelFailed);
        Play("tap No");
        Assert.Null(Find("RewardDialogue"));
        Assert.True(Printed("[analytics] level_failed3 level_num=3"));
        Assert.True(Manager.levelFailed);
    }

    [Fact]
    public void Pause_ResumeRestartMenu_AndNextOpensLevelSelection()
    {
        StartLevel(2);
        // The back command opens the pause panel just as the Pause button does, which stops time.
        Play(OK + "; back");
        Assert.NotNull(Find("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Play("tap Resume");
        Assert.Null(Find("PausePanel"));
        Assert.Equal(1f, Time.timeScale);

        Play("tap Pause; tap Restart; wait 0.1");
        // Level 2 is build index 3; the count of 2 covers the first load and the restart.
        Assert.Equal(2, Count("[scene] loaded 3"));
        Play("tap Pause; tap Menu; wait 0.1");
        Assert.NotNull(Find("MainMenu"));

        // Next, tapped while the objective panel is still up, leads after 1.1 seconds to scene 1
        // with LevelSelection shown.
        Play("tap Play; tap Level2; wait 0.1; tap Next; wait 1.1");
        Assert.Equal(1, Scene);
        Assert.NotNull(Find("LevelSelection"));
    }

    const string StorePage = "[application] OpenURL https://play.google.com/store/apps/details?id=com.velnerel.construction.simulator.forklift";

    [Fact]
    public void RateUs_OpensTheStorePageOnce_OrJustClosesOffline()
    {
        // One tap on RateUs prints the store page once and closes the panel, and a restart does
        // not bring the panel back.
        StartLevel(1);
        Play("tap RateUs");
        Assert.Equal(1, Count(StorePage));
        Assert.Null(Find("RateUsPanel"));
        Play("tap Restart; wait 0.1");
        Assert.Null(Find("RateUsPanel"));

        // rateusclick is cleared before relaunching offline. The tap then closes the panel without
        // opening the store page and leaves the flag at 0.
        PlayerPrefs.SetInt("rateusclick", 0);
        Relaunch("offline; tap Play; tap Level1; wait 0.1; tap RateUs");
        Assert.Null(Find("RateUsPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("rateusclick"));
        Assert.Equal(0, Count(StorePage));
    }

    [Fact]
    public void LevelComplete_ShowsAnAdHidesDrivingSavesTheLevelAndSlidesThePanelIn()
    {
        Start("send AdsManager setGGType 1; tap Play; tap Level1; " + OK);
        // Interstitials printed so far are counted, so the assertion below isolates the single ad
        // shown on completion.
        int ads = Count(Interstitial);
        Play("enter Truck TruckStopTrigger; wait 3");
        Assert.Equal(ads + 1, Count(Interstitial));
        Assert.Null(Find("MobileButtons"));
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        // Three seconds after the stop trigger, the complete panel has slid to offsets of -30 on
        // both axes.
        Assert.Equal(new Vector2(-30, -30), Find("CompletePanel").GetComponent<RectTransform>().offsetMin);
        Assert.Null(Find("MiniMapCircle"));

        Play("tap Next; wait 1.1; tap Level2; wait 0.1");
        // From level selection, Level2 opens build index 3, which matches the restart count in the
        // pause test.
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void LevelComplete_SavesTheLevelOnlyWhereHigher()
    {
        // A saved level of 5 stays when level 1 is completed, although that completion alone saves
        // 2, as the test above shows.
        PlayerPrefs.SetInt("level", 5);
        Start("tap Play; tap Level1; " + OK + "; enter Truck TruckStopTrigger; wait 1");
        Assert.Equal(5, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void Level1_TruckReachingItsStopCompletesTheLevel()
    {
        Start("tap Play; tap Level1; " + OK + "; enter Truck TruckStopTrigger; wait 4");
        Assert.Null(Find("TruckStop"));
        // AssertCompleted also expects levelFailed to be true, which completion sets as well.
        AssertCompleted(1);
    }

    [Fact]
    public void Level2_ForkliftParkedOnTheTruck()
    {
        StartLevel(2);
        Play(OK + "; enter Forklift LifterStop; wait 1");
        Assert.Null(Find("ForkUp"));
        AssertCompleted(2);
    }

    [Fact]
    public void Level3_TruckDrivenToTheWarehouse()
    {
        StartLevel(3);
        Play(OK + "; enter Truck TruckStopTrigger; wait 1");
        Assert.Null(Find("Level"));
        Assert.Null(Find("TruckStop"));
        AssertCompleted(3);
    }

    [Fact]
    public void Level4_TwoPalletsLoadedOntoTheTruck()
    {
        StartLevel(4);
        Play(OK + "; enter Fork PalletHandle1; " + OK + "; " + RaiseFork + "; " + OK);
        Assert.True(Find("Trailer").GetComponent<Animator>().enabled);
        // The forklift is moved 20 units along z before the drop zone is entered.
        Play("move Forklift 0 0 20; enter Forklift DropZone; " + OK);
        Assert.Null(Find("PalletHandle2"));
        Play("move Forklift 3 0 3; enter Forklift SecondPalletStop; wait 0.1; enter Fork PalletHandle2; " + RaiseFork);
        Assert.NotNull(Find("TempPallet2"));
        Play("move Forklift 0 0 20; enter Forklift DropZone; " + OK);
        Assert.NotNull(Find("TempPallet1"));
        Play("enter Forklift LifterStop; wait 1");
        AssertCompleted(4);
    }

    [Fact]
    public void Level5_RoadBlocksCarriedToTheGlowingArea()
    {
        StartLevel(5, 2);
        Play(OK + "; enter Truck TruckStopTrigger; " + OK);
        Assert.NotNull(Find("Forklift"));
        Assert.NotNull(Find("TimerPanel"));
        Play("tap AddTime");
        Assert.Equal(1, Count("[android] showad ggtp=4"));
        // The ramp's tilt is compared with 15 degrees to three decimal places.
        Assert.Equal(15f, Find("TrailRamp").transform.localEulerAngles.x, 3);
        Assert.False(Find("Truck").GetComponent<RCCCarControllerV2>().enabled);
        Play("enter Fork BlockHandle1a; " + OK);
        Assert.Null(Find("RoadBlock2a"));
        Assert.NotNull(Find("RoadBlock1b"));
        Assert.Null(Find("RoadBlockDetector"));
        Play("hold ForkUp; wait 1.5; release ForkUp");
        foreach (string block in new[] { "b", "c" })
            Play("enter Forklift DropZone; wait 0.1; enter Fork BlockHandle1" + block + "; wait 0.1");
        Play("enter Forklift DropZone; wait 1");
        AssertCompleted(5);
    }

    [Fact]
    public void Level6_TwoPalletsSetInTheGlowingAreas()
    {
        StartLevel(6);
        Play(OK + "; enter Fork PalletHandle1; " + RaiseFork + "; wait 0.1");
        Assert.NotNull(Find("ArrowDirection"));
        Play("enter Forklift DropZone; wait 0.1; enter Fork PalletHandle2; wait 0.1; enter Forklift DropZone; wait 1");
        AssertCompleted(6);
    }

    [Fact]
    public void Level7_TruckDrivenToTheShop()
    {
        StartLevel(7);
        Play(OK + "; enter Truck TruckStopTrigger; wait 1");
        Assert.Null(Find("TruckStop"));
        AssertCompleted(7);
    }

    [Fact]
    public void Level8_ThreePalletsTakenOutOfTheWarehouse()
    {
        StartLevel(8);
        Play(OK + "; enter Fork PalletHandle1; " + RaiseFork);
        // Pallets 2 and 3 are picked up at x = 3 and x = 6, each after the previous one has been
        // dropped.
        for (int pallet = 2; pallet <= 3; pallet++)
            Play("move Forklift 0 0 20; enter Forklift DropZone; wait 0.1; move Forklift " + 3 * (pallet - 1) + " 0 3; enter Fork PalletHandle" + pallet + "; wait 0.1");
        Play("move Forklift 0 0 20; enter Forklift DropZone; " + OK);
        Assert.NotNull(Find("TempPallet3"));
        Assert.Null(Find("Pallet3"));
        Play("enter Forklift LifterStop; wait 1");
        AssertCompleted(8);
    }

    [Fact]
    public void Level9_TruckDeliversTheForkliftWhichStoresThreePallets()
    {
        StartLevel(9);
        Play(OK + "; enter Truck TruckStopTrigger; " + OK);
        // After the truck stop, TempTruck has replaced the Truck and the forklift has no parent.
        Assert.Null(Find("Truck"));
        Assert.NotNull(Find("TempTruck"));
        Assert.Null(Find("Forklift").transform.parent);
        Play("enter Fork PalletHandle1; " + RaiseFork + "; enter Forklift DropZone; " + OK);
        Play("enter Fork PalletHandle2; wait 0.1; enter Forklift DropZone; " + OK);
        Play("enter Fork PalletHandle3; wait 0.1; enter Forklift DropZone; wait 1");
        AssertCompleted(9);
    }

    [Fact]
    public void Level10_SixPalletsLoaded()
    {
        StartLevel(10);
        Play(OK + "; enter Fork PalletHandle1; " + RaiseFork + "; enter Forklift DropZone; " + OK);
        Assert.NotNull(Find("ShutterCube"));
        // Five more loads follow, each entering PalletHandle1 again, for six in all.
        for (int pallet = 2; pallet <= 6; pallet++)
            Play("enter Fork PalletHandle1; wait 0.1; enter Forklift DropZone; wait 0.1");
        Play("wait 1");
        AssertCompleted(10);
    }

    // Scene 12 is the one level whose completion saves no "level".
    [Fact]
    public void Level11_ForkliftRidesTheTruckThenASecondLoadsTwoPallets()
    {
        // Set directly to 11 rather than through StartLevel, which sets 13, so the later assertion
        // can show that completion leaves the saved level unchanged.
        PlayerPrefs.SetInt("level", 11);
        Start("tap Play; tap Level11; wait 0.1");
        Play(OK + "; enter Forklift LifterStop; " + OK);
        Assert.NotNull(Find("Truck"));
        Assert.Null(Find("TempTruck"));
        Play("enter Truck TruckStopTrigger; " + OK);
        Assert.NotNull(Find("Forklift2"));
        Assert.Null(Find("MiniMapCircle"));
        Play("enter Fork PalletHandle1; " + OK + "; " + RaiseFork + "; " + OK);
        Play("enter Forklift2 DropZone; " + OK + "; enter Fork PalletHandle2; " + OK);
        Play("enter Forklift2 DropZone; wait 1");
        Assert.Equal(11, PlayerPrefs.GetInt("level"));
        AssertCompleted(11);
    }

    [Fact]
    public void Level12_TruckDeliversTheForkliftWhichStoresTwoPallets()
    {
        StartLevel(12);
        Play(OK + "; enter Truck TruckStopTrigger; " + OK);
        Play("enter Fork PalletHandle1; " + OK + "; " + RaiseFork + "; " + OK);
        Play("enter Forklift DropZone; " + OK + "; enter Fork PalletHandle2; wait 0.1; enter Forklift DropZone; wait 1");
        AssertCompleted(12);
    }
}
