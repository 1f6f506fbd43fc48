// Stand-in for the Android side of the game, reached through Unity's AndroidJavaClass and
// AndroidJavaObject: the game's Java activity (com.unity3d.player.UnityPlayer's currentActivity) with
// its ads, and Android's Toast. Every call on the activity is printed; a toast prints its text. The
// activity never answers by itself: its replies come from the host as SendMessage.
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        readonly string className;
        readonly string text;
        static readonly AndroidJavaObject activity = new AndroidJavaObject("activity");
        static readonly Dictionary<string, object> activityFields = new Dictionary<string, object>();

        internal AndroidJavaObject(string className, string text = null)
        {
            this.className = className;
            this.text = text;
        }

        public T GetStatic<T>(string fieldName) =>
            (T)(fieldName == "currentActivity" ? activity : fieldName == "LENGTH_SHORT" ? (object)0 : activityFields[fieldName]);

        public void SetStatic<T>(string fieldName, T val) => activityFields[fieldName] = val;

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            else if (className == "toast") Engine.Print("[toast] " + text);
            else if (methodName == "showad") Engine.Print("[android] showad ggtp=" + activityFields["ggtp"]);
            else if (methodName == "showadOfSkin") Engine.Print("[android] showadOfSkin skinID=" + activityFields["skinID"]);
            else Engine.Print("[android] " + methodName);
        }

        public T Call<T>(string methodName, params object[] args) where T : AndroidJavaObject =>
            (T)new AndroidJavaObject(methodName == "getApplicationContext" ? "context" : methodName);

        public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject =>
            (T)new AndroidJavaObject(methodName == "makeText" ? "toast" : methodName, args.Length > 1 ? args[1] as string : null);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
