using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Small helpers for the scene builders: what the editor does when an object is put into a scene.
static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    public static GameObject At(this GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // A UI object: a RectTransform and an Image.
    public static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        go.AddComponent<Image>();
        return go;
    }

    public static Text Text(string name, GameObject parent) => Obj(name, parent).AddComponent<Text>();

    // A button with a Text child; each call is a persistent listener, as the scene wires it.
    public static Button Button(string name, GameObject parent, params UnityAction[] onClick)
    {
        Button button = Ui(name, parent).AddComponent<Button>();
        Text("Text", button.gameObject).text = name;
        foreach (UnityAction call in onClick) button.onClick.AddPersistentListener(call);
        return button;
    }

    // An object physics reports triggers and collisions for.
    public static GameObject Body(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active, tag);
        go.AddComponent<Collider>();
        return go;
    }

    public static Sprite Sprite(string name) => new Sprite { name = name };
}
