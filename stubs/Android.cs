// Stand-in for the Android device's Java side: answers the JNI calls the game makes. The settings
// ANDROID_PACKAGES (installed packages, comma-separated) and ANDROID_ID (the device id) describe the device.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args) => (T)Answer(methodName, args);

        internal object Answer(string member, object[] args)
        {
            switch (member)
            {
                case "currentActivity": return new AndroidJavaObject("android.app.Activity");
                case "getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                case "getContentResolver": return new AndroidJavaObject("android.content.ContentResolver");
                // null unless the package is installed, as Android answers.
                case "getLaunchIntentForPackage":
                    return Setting("ANDROID_PACKAGES").Split(',').Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent") : null;
                case "getString" when (string)args[1] == "android_id": return Setting("ANDROID_ID");
                default: throw new Exception(className + " has no " + member + " here");
            }
        }

        static string Setting(string name) => Environment.GetEnvironmentVariable(name) ?? "";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) => (T)Answer(fieldName, null);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Answer(methodName, args);
    }
}
