using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches the game as a new process would: a clean engine, its own saved settings, and
// the scripts' static state as it is at launch, on a device set to English.
public abstract class GameTest : IDisposable
{
    protected const string OK = "wait 3; tap OK; wait 3";
    protected const string Interstitial = "[android] showad ggtp=0";

    protected GameTest() => Launch(Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".txt"));

    public void Dispose() => File.Delete(PlayerPrefs.FilePath);

    static void Launch(string prefsFile)
    {
        Engine.Reset();
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        PlayerPrefs.FilePath = prefsFile;
        mainMenu.IsHaveUsed = false;
        AdsManager.ggType = 0;
        AdsManager.MenuOpeningCount = AdsManager.SignOpeningCount = AdsManager.ShopOpeningCount = 0;
        AdsManager.LevelPanelOpeningCount = AdsManager.OptionsOpeningCount = AdsManager.PasuedOpeningCount = 0;
    }

    // Quits and starts the game again with what it saved.
    protected static void Relaunch(string script = "")
    {
        Launch(PlayerPrefs.FilePath);
        Start(script);
    }

    // Starts the game, then plays the commands, separated by ';', as the example reads them.
    protected static void Start(string script = "")
    {
        Host.Start();
        Play(script);
    }

    protected static void Play(string script) =>
        Host.Play(script.Split(';').Select(c => c.Trim()).Where(c => c.Length > 0).ToArray());

    // A command without the frame after it, to see what it does at once.
    protected static void Now(string command) => Host.Run(command);

    // Starts on the menu with every level open and the ad type given, and opens the level.
    protected static void StartLevel(int level, int adType = 0)
    {
        PlayerPrefs.SetInt("level", 13);
        Start(adType > 0 ? "send AdsManager setGGType " + adType : "");
        Play("tap Play; tap Level" + level + "; wait 0.1");
    }

    protected static void AssertCompleted(int level)
    {
        Assert.Contains("[analytics] level_complete" + level + " level_num=" + level, Engine.Printed);
        Assert.True(UnityEngine.Object.FindObjectOfType<gameManager>().levelFailed);
        Assert.DoesNotContain(Engine.Printed, line => line.StartsWith("[error]") || line.StartsWith("[host]"));
    }

    protected static gameManager Manager => UnityEngine.Object.FindObjectOfType<gameManager>();
    protected static mainMenu Menu => UnityEngine.Object.FindObjectOfType<mainMenu>();
    protected static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    protected static int Count(string line) => Engine.Printed.Count(l => l == line);
    protected static bool Printed(string line) => Engine.Printed.Contains(line);
    protected static GameObject Find(string name) => GameObject.Find(name);
}
