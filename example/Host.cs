using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays Unity's part: builds each scene when it loads and turns what the player, physics and the
// Android side do into what Unity would send the scripts.
public static class Host
{
    // What an on-screen button does while held (true) and when let go (false).
    internal static readonly Dictionary<GameObject, Action<bool>> held = new Dictionary<GameObject, Action<bool>>();

    // Loads scene 1, the main menu, as the game starts.
    public static void Start()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            held.Clear();
            Engine.Build(() =>
            {
                if (scene.buildIndex == 1) MenuScene.Make();
                else LevelScene.Make(scene.buildIndex - 1);
            });
        };
        SceneManager.LoadScene(1);
        Engine.RunFrame();
    }

    // Runs each command, then a frame, as the example does.
    public static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Wait(Run(command));
            Engine.RunFrame();
        }
    }

    public static void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Engine.FrameStep); frame++) Engine.RunFrame();
    }

    // Carries out one command; returns the seconds that a wait asks for.
    public static float Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap":
                Tap(words[1]);
                break;
            case "back":
                Engine.Press(KeyCode.Escape);
                break;
            case "send":
                Find(words[1])?.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "enter":
                Touch(words[1], words[2], (a, b) => a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver));
                break;
            case "crash":
                Touch(words[1], words[2], (a, b) => a.SendMessage("OnCollisionEnter", new Collision(b.GetComponent<Collider>()), SendMessageOptions.DontRequireReceiver));
                break;
            case "hold":
            case "release":
                GameObject button = Find(words[1]);
                if (button) held[button](words[0] == "hold");
                break;
            case "move":
                GameObject moved = Find(words[1]);
                if (moved) moved.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                break;
            case "wait":
                return Number(words[1]);
            case null:
                break;
            default:
                Engine.Print("[host] unknown command: " + command);
                break;
        }
        return 0f;
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (!go) Engine.Print("[host] no active object " + name);
        return go;
    }

    // Physics reports a contact to both objects, each with the other's collider.
    static void Touch(string first, string second, Action<GameObject, GameObject> report)
    {
        GameObject a = Find(first), b = Find(second);
        if (!a || !b) return;
        report(a, b);
        report(b, a);
    }

    // A tap reaches an active, interactable button, named alone or with its parents ("Skin2/Button").
    static void Tap(string name)
    {
        Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable).ToArray();
        Button button = buttons.FirstOrDefault(b => Path(b.transform).EndsWith("/" + name));
        if (button) button.onClick.Invoke();
        else Engine.Print("[host] no button " + name + " to tap; tappable: " + string.Join(", ", buttons.Select(b => b.name).Distinct()));
    }

    static string Path(Transform t) => t == null ? "" : Path(t.parent) + "/" + t.name;
}
