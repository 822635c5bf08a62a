// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/Object, where UnityPlayer.currentActivity stands in for the game's activity.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        const string Activity = "com.unity3d.player.UnityPlayerActivity";
        protected string _className;

        public AndroidJavaObject(string className, params object[] args) { _className = className; }

        // The activity answers GetBundleVersion with Application.version and prints Log(tag, text).
        public void Call(string methodName, params object[] args)
        {
            if (_className == Activity && methodName == "Log")
                Console.WriteLine(args[0] + ": " + args[1]);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (_className == Activity && methodName == "GetBundleVersion")
                return (T)(object)Application.version;
            // Any other method gives the type's default here instead of calling Java, where
            // Unity's class throws when the method is missing.
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject(Activity);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
