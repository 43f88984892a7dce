// Stand-in for the Unity engine, not the engine: time, input, application, screen, device, log and saved
// preferences, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float maximumDeltaTime { get { return 0.3333333f; } }
        internal static float time, fixedTime;
        internal const float fixedDeltaTime = 0.02f;
        internal static int frameCount;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetKeyDown(string name) { return Engine.keysDown.Contains(name.ToLowerInvariant()); }
    }

    public enum SystemLanguage { English, Japanese, Korean, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Always reports a local network connection, unlike Unity, which reports the device's
        /// actual reachability.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>
        /// Prints the address to the console; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

        public static void Quit() { Engine.quit = true; }
    }

    /// <summary>There is no screen: the start's screen points are 600 by 1024, as the game sets.</summary>
    public static class Screen
    {
        /// <summary>
        /// Empty body: Unity changes the screen resolution, while this stub does nothing.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Returns the machine name, where Unity returns an identifier derived for the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return System.Environment.MachineName; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>
    /// Kept in a JSON file: UNITY_PLAYERPREFS names it, else PlayerPrefs.json in the user's data folder.
    /// Every change is written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs = new Dictionary<string, string>();

        static string FilePath
        {
            get
            {
                return System.Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
                    ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "ArcadeGame", "PlayerPrefs.json");
            }
        }

        internal static void Load()
        {
            prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static string GetString(string key)
        {
            string v;
            return prefs.TryGetValue(key, out v) ? v : string.Empty;
        }

        public static int GetInt(string key)
        {
            string v;
            return prefs.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }
    }
}
