// Stand-in of UnityEngine's Time, Debug, Application, Screen, SystemInfo, PlayerPrefs, Input, RenderSettings and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static float time => (float)timeD;
        /// <summary>
        /// A fixed step scaled by timeScale, unlike Unity, which measures the real time of the last
        /// frame.
        /// </summary>
        public static float deltaTime => UnityHost.TimeStep * timeScale;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, string message)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "WARNING: " : type == LogType.Exception ? "EXCEPTION: " : "ERROR: ";
            Console.Error.WriteLine(prefix + message);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        /// <summary>
        /// context is ignored here; Unity uses it to point to the object in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Write(LogType.Exception, e.ToString());
        public static void LogException(Exception e, Object context) => LogException(e);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {

        public static string persistentDataPath { get { Directory.CreateDirectory(UnityHost.DataPath); return UnityHost.DataPath; } }
        public static string version => UnityHost.Version;
        /// <summary>
        /// Always Android in this stub, whatever the machine, where Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Only writes the URL to standard error; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Error.WriteLine("OpenURL " + url);
        }
        /// <summary>
        /// Only sets UnityHost.QuitRequested; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() { UnityHost.QuitRequested = true; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 750 by 1334 here, where Unity reports the real screen size.
        /// </summary>
        public static int width => 750;
        public static int height => 1334;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn Phone";
    }

    // Values live in PlayerPrefs.json beside Application.persistentDataPath (not in it), written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(UnityHost.AppPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, JsonElement>();
                    try
                    {
                        if (File.Exists(loadedFrom))
                            values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) ?? values;
                    }
                    catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + loadedFrom + ": " + e.Message); }
                }
                return values;
            }
        }
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // No touch screen: the player drives the UI through UnityHost.Click / UnityHost.Type.
    public static class Input
    {
        public static int touchCount => 0;
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "no touches"); }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Knows only these built-in names, so a layer defined in a project gives -1, unlike Unity,
        /// which reads the project's layer names.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
