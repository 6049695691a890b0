// Stand-in of UnityEngine's AndroidJavaObject / AndroidJavaClass: the activity's methods go to UnityHost.NativeShell (the phone's native shell).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>
        /// Every call goes to the shell under its method name alone, whatever class or object it is
        /// made on; in Unity it reaches that Java object's own method.
        /// </summary>
        public void Call(string methodName, params object[] args) { UnityHost.CallNative(methodName, args, null); }

        public T Call<T>(string methodName, params object[] args)
        {
            object r = UnityHost.CallNative(methodName, args, typeof(T));
            if (r == null) return default(T);
            if (r is T) return (T)r;
            return (T)Convert.ChangeType(r, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        // Static fields of a Java class: an object field (UnityPlayer.currentActivity) is a handle whose calls go to the shell.
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            Debug.Log("AndroidJavaObject.GetStatic<" + typeof(T).Name + ">(" + className + "." + fieldName + "): no such field here");
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static partial class UnityHost
    {
        internal static object CallNative(string method, object[] args, Type returnType)
        {
            args = args ?? new object[0];
            if (NativeShell != null) return NativeShell(method, args, returnType);
            Debug.Log("[native] " + method + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ") (no native shell)");
            return null;
        }
    }
}
