// Stand-in for the Unity engine (not Unity): time, logging, input, the device and its storage, and
// the sign-in and leaderboard service, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Input
    {
        /// <summary>True in the one frame in which the host pressed the button.</summary>
        public static bool GetButtonDown(string buttonName) { return Engine.pressed.Contains(buttonName); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { LinuxPlayer = 13 }

    public static class Application
    {
        public static string productName { get { return "Water Bike Racing"; } }
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Always a local network here, unlike Unity, which reports the device's current
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>PERSISTENT_DATA_PATH when set, else a folder in the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "water-bike-racing");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Engine.quit = true; }
    }

    /// <summary>Keeps its keys in a file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, int> Read()
        {
            if (!System.IO.File.Exists(File)) return new Dictionary<string, int>();
            return System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Read().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class WWW
    {
        /// <summary>Spaces become "+", other reserved characters %XX.</summary>
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    public class LocalUser
    {
        /// <summary>
        /// Always true, unlike Unity, where it stays false until sign-in succeeds.
        /// </summary>
        public bool authenticated { get { return true; } }
    }

    /// <summary>The sign-in and leaderboard service, kept on this machine: its user is signed in.</summary>
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        /// <summary>
        /// Keeps the best score per board in memory and calls back true at once, unlike Unity,
        /// which posts the score to the platform's service.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!bestScores.TryGetValue(board, out long best) || score > best) bestScores[board] = score;
            callback(true);
        }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { }
    public class HideInInspector : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class MultilineAttribute : Attribute { }
}
