// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button) and UnityEngine.Events. A button's
// persistent listeners are the scene's wiring; a tap is onClick.Invoke().
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Unity also has EditorAndRuntime, equal to 1, which this stub lacks.
    /// </summary>
    public enum UnityEventCallState { Off = 0, RuntimeOnly = 2 }

    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityEventCallState> states = new List<UnityEventCallState>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        // What the editor writes into a scene (UnityEventTools.AddPersistentListener).
        public void AddPersistentListener(UnityAction call)
        {
            persistent.Add(call);
            states.Add(UnityEventCallState.RuntimeOnly);
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state) => states[index] = state;
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            for (int i = 0; i < persistent.Count; i++)
                if (states[i] != UnityEventCallState.Off) persistent[i]();
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color pressedColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// The pressed colour defaults to grey at 0.5 here; Unity's default colour block uses a
        /// lighter grey.
        /// </summary>
        public ColorBlock colors = new ColorBlock { pressedColor = Color.grey };
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
