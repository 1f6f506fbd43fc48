// Stand-in for the Unity player loop. Not a Unity API: the host drives the game through it. It keeps
// the live objects, sends the scripts their messages (Awake, OnEnable, Start, FixedUpdate, Update,
// OnDisable), runs Invoke and coroutines on scaled time, destroys objects at the end of the frame and
// then loads a scene that was asked for. Everything the stand-ins print goes through Print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 0.02f;

        // Every line the stand-ins printed, for the tests to read.
        public static readonly List<string> Printed = new List<string>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static int building;
        internal static int activeScene, sceneToLoad = -1;

        class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        public static void Print(string line)
        {
            Console.WriteLine(line);
            Printed.Add(line);
        }

        // Forgets every object, call and setting of the last run, for a test to start clean.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            toDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            pressed.Clear();
            Input.down.Clear();
            Printed.Clear();
            activeScene = 0;
            sceneToLoad = -1;
            SceneManager.sceneLoaded = null;
            Time.timeScale = 1f;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            AudioListener.pause = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        // Builds a scene's objects, then wakes them as a loaded scene wakes: Awake and OnEnable run
        // once every field is set, in the order the objects were made.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && go.activeInHierarchy) Awaken(go);
        }

        // Turns an object built for a scene into an asset (a prefab): no script of it runs and no
        // Find sees it; Instantiate makes live copies.
        public static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        // The key reads as pressed during the next frame.
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void RunFrame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameStep;
            // Every frame is exactly FrameStep of real time scaled by timeScale, whereas Unity's
            // deltaTime follows the measured frame time.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down.UnionWith(pressed);
            pressed.Clear();

            StartScripts();
            // FixedUpdate runs exactly once per frame while timeScale is above zero. In Unity, it
            // runs on its own fixed timestep, zero, one or several times per frame.
            if (Time.timeScale > 0f)
                foreach (MonoBehaviour script in Scripts())
                    if (script.live && script.started) Call(script, "FixedUpdate");
            foreach (MonoBehaviour script in Scripts())
                if (script.live && script.started) Call(script, "Update");
            RunInvokes();
            RunCoroutines();

            Input.down.Clear();
            foreach (Object obj in toDestroy.ToList()) DestroyNow(obj);
            toDestroy.Clear();
            if (sceneToLoad >= 0) LoadScene();
            StartScripts();
        }

        // Start runs once, before a script's first Update and before the player sees its object.
        static void StartScripts()
        {
            foreach (MonoBehaviour script in Scripts())
                if (script.live && !script.started)
                {
                    script.started = true;
                    // The value Start returns is dropped. A Start written as an IEnumerator
                    // therefore never runs its body here, unlike Unity, which runs such a Start as
                    // a coroutine.
                    Call(script, "Start");
                }
        }

        static List<MonoBehaviour> Scripts() =>
            objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static void Register(GameObject go) => objects.Add(go);

        static bool Running(GameObject go) => building == 0 && !go.isAsset && !go.destroyed;

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour script && Running(script.gameObject) && script.gameObject.activeInHierarchy)
            {
                script.awake = true;
                Call(script, "Awake");
                Enable(script);
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (!Running(go)) return;
            if (go.activeInHierarchy) Awaken(go);
            else Deactivate(go);
        }

        internal static void EnabledChanged(MonoBehaviour script)
        {
            if (!script.awake || !Running(script.gameObject)) return;
            if (script.enabled) Enable(script);
            else Disable(script);
        }

        static void Awaken(GameObject go)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy || script.destroyed) return;
                if (!script.awake)
                {
                    script.awake = true;
                    Call(script, "Awake");
                }
                Enable(script);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (go.activeInHierarchy && child.gameObject.activeSelf) Awaken(child.gameObject);
        }

        static void Enable(MonoBehaviour script)
        {
            if (script.live || !script.enabled || script.destroyed || !script.gameObject.activeInHierarchy) return;
            script.live = true;
            Call(script, "OnEnable");
        }

        static void Disable(MonoBehaviour script)
        {
            if (!script.live) return;
            script.live = false;
            Call(script, "OnDisable");
        }

        static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList()) Disable(script);
            foreach (Transform child in go.transform.children.ToList()) Deactivate(child.gameObject);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        // Calls a script's method by name. As in Unity, an exception is logged and the frame goes on.
        static object Call(MonoBehaviour script, string name, params object[] args)
        {
            MethodInfo method = Method(script.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Print("[error] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + script.GetType().Name + "." + name);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                Type type = script.GetType();
                if (value != null && Method(type, name, 1) != null) Call(script, name, value);
                else if (Method(type, name, 0) != null) Call(script, name);
                else continue;
                received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Print("[error] SendMessage " + name + " has no receiver on " + go.name);
        }

        internal static GameObject FindObject(Func<GameObject, bool> match) =>
            objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && match(g));

        internal static IEnumerable<Component> FindComponents(Type type) =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToList();

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat) =>
            invokes.Add(new PendingInvoke { target = target, method = method, due = Time.time + delay, repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour target) => invokes.RemoveAll(i => i.target == (object)target);

        // An invoke runs at most once a frame; on paused time (timeScale 0) none is due.
        static void RunInvokes()
        {
            foreach (PendingInvoke invoke in invokes.ToList())
            {
                if (!invokes.Contains(invoke) || Time.time < invoke.due) continue;
                if (invoke.target.destroyed || invoke.repeat < 0f) invokes.Remove(invoke);
                else
                {
                    invoke.due += invoke.repeat;
                    if (invoke.due <= Time.time) invoke.due = Time.time + invoke.repeat;
                }
                if (!invoke.target.destroyed) Call(invoke.target, invoke.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            Step(coroutine);
            return coroutine;
        }

        // Runs a coroutine to its next yield. One that waits on a nested coroutine leaves the list
        // until that one ends, so a chain of nested coroutines costs nothing per frame.
        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                if (coroutine.waiter != null) Schedule(coroutine.waiter, Time.time);
                return;
            }
            object yielded = coroutine.routine.Current;
            if (yielded is Coroutine nested && !nested.done) nested.waiter = coroutine;
            else Schedule(coroutine, Time.time + (yielded is WaitForSeconds wait ? wait.seconds : 0f));
        }

        static void Schedule(Coroutine coroutine, float resumeAt)
        {
            coroutine.resumeAt = resumeAt;
            coroutine.resumeFrame = Time.frameCount + 1;
            coroutines.Add(coroutine);
        }

        // A coroutine stops when its object is destroyed or deactivated.
        static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (Time.frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeAt)
                {
                    coroutines.Remove(coroutine);
                    Step(coroutine);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                if (component is MonoBehaviour script) Disable(script);
                return;
            }
            var go = (GameObject)obj;
            List<GameObject> tree = Tree(go).ToList();
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (MonoBehaviour script in tree.SelectMany(g => g.components).OfType<MonoBehaviour>()) Disable(script);
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        // Every object not kept by DontDestroyOnLoad goes, then sceneLoaded lets the host build the scene.
        static void LoadScene()
        {
            activeScene = sceneToLoad;
            sceneToLoad = -1;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(go);
            Print("[scene] loaded " + activeScene);
            SceneManager.sceneLoaded?.Invoke(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        }

        // Copies a GameObject with its components and children. References that point inside the
        // copied tree are pointed at the copies; the copy wakes as a new object does.
        internal static GameObject Clone(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, copies);
            clone.name = original.name + "(Clone)";
            foreach (Object copy in copies.Values)
                if (copy is MonoBehaviour script) Repoint(script, copies);
            if (building == 0 && clone.activeInHierarchy) Awaken(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(original.name) { layer = original.layer, tag = original.tag };
            go.SetActive(original.activeSelf);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            copies[original] = go;
            copies[original.transform] = go.transform;
            foreach (Component component in original.components.Skip(1))
            {
                var copy = (Component)component.ShallowCopy();
                copy.go = go;
                (copy as MonoBehaviour)?.ResetLifecycle();
                go.components.Add(copy);
                copies[component] = copy;
            }
            foreach (Transform child in original.transform.children) CloneTree(child.gameObject, go.transform, copies);
            return go;
        }

        static void Repoint(MonoBehaviour script, Dictionary<Object, Object> copies)
        {
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(script);
                    if (value is Object reference && copies.TryGetValue(reference, out Object copy)) field.SetValue(script, copy);
                    else if (value is Object[] array)
                    {
                        var copied = (Object[])array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                            if (copied[i] is Object item && copies.TryGetValue(item, out Object itemCopy)) copied[i] = itemCopy;
                        field.SetValue(script, copied);
                    }
                }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waiter;
        internal bool done;
        internal float resumeAt;
        internal int resumeFrame;
    }
}
