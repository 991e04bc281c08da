// Stand-in for the Unity engine: time, input, saved preferences, JSON, the application, the console,
// Resources, and the Android ad and billing SDK bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { Space, Escape }

    // Each press, release or key is true for the one frame after the host makes it.
    public static class Input
    {
        static bool buttonDown, buttonUp, nextButtonDown, nextButtonUp;
        static (KeyCode key, bool down)? keyEvent, nextKeyEvent;
        public static Vector3 mousePosition { get; private set; }

        internal static void Set(bool down, bool up, (KeyCode, bool)? key, float x, float y)
        {
            nextButtonDown |= down;
            nextButtonUp |= up;
            nextKeyEvent = key ?? nextKeyEvent;
            mousePosition = new Vector3(x, y);
        }

        internal static void BeginFrame()
        {
            (buttonDown, buttonUp, keyEvent) = (nextButtonDown, nextButtonUp, nextKeyEvent);
            (nextButtonDown, nextButtonUp, nextKeyEvent) = (false, false, null);
        }

        public static bool GetButtonDown(string buttonName) => buttonDown;
        public static bool GetButtonUp(string buttonName) => buttonUp;
        public static bool GetKeyDown(KeyCode key) => keyEvent == (key, true);
        public static bool GetKeyUp(KeyCode key) => keyEvent == (key, false);
    }

    // Keys are kept in a JSON file; the host may point it elsewhere with UseFile.
    public static class PlayerPrefs
    {
        static string file = "playerprefs.json";
        static Dictionary<string, string> keys;

        /// <summary>Host side: the file that holds the keys.</summary>
        public static void UseFile(string path)
        {
            file = path;
            keys = null;
        }

        static Dictionary<string, string> Keys => keys ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Keys));
        public static bool HasKey(string key) => Keys.ContainsKey(key);
        public static int GetInt(string key, int defaultValue) => Keys.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static string GetString(string key) => Keys.TryGetValue(key, out var v) ? v : "";

        public static void SetString(string key, string value)
        {
            Keys[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Keys.Clear();
            Save();
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>The bundle identifier, which Unity takes from the player settings: the host sets it.</summary>
        public static string identifier;
        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Host.resources.TryGetValue(path, out var asset);
            return asset is GameObject g && !typeof(GameObject).IsAssignableFrom(typeof(T)) ? g.GetComponent<T>() : asset as T;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    // Stands in for the Android ad and billing SDK that SDKManager calls: each call is printed. No ad ever
    // reports itself watched, and doPay answers unpaid through SDKManager's PayFailourCallBack, as the SDK
    // calls back the object named "sdkManager".
    public class AndroidJavaObject : IDisposable
    {
        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine($"[sdk] {methodName}({string.Join(", ", args)})");
            if (methodName == "doPay") Host.SendMessage(GameObject.Find("sdkManager"), "PayFailourCallBack", "unpaid");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
