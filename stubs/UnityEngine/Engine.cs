// Stand-in for the Unity engine: Debug, Time, Application, PlayerPrefs, Screen, Input, SystemInfo, Random, Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        /// <summary>
        /// The context is ignored here, and in the other overloads that take one. In the Unity
        /// editor it is the object that is highlighted when the message is selected in the console.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void ResetTime()
        {
            // realtimeSinceStartup keeps running, as it does for the whole process in Unity.
            time = deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 20 }

    public static class Application
    {
        static string sRoot;

        // The folder holding Assets: GAME_ROOT, else the first folder up from the current or the program's folder that has one.
        internal static string root
        {
            get
            {
                if (sRoot != null) return sRoot;
                string env = Environment.GetEnvironmentVariable("GAME_ROOT");
                if (!string.IsNullOrEmpty(env)) return sRoot = Path.GetFullPath(env);
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return sRoot = d.FullName;
                return sRoot = Directory.GetCurrentDirectory();
            }
        }

        /// <summary>
        /// Always Android and never the editor here, whatever machine runs the code, where Unity
        /// reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string dataPath { get { return Path.Combine(root, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>
        /// Only logs the address, where Unity opens it in the system's browser. CaptureScreenshot
        /// below likewise only logs the name and writes no image file.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot: " + filename); }
        public static void Quit()
        {
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            EngineLoop.SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (sValues != null) return sValues;
                try { sValues = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                return sValues ??= new Dictionary<string, string>();
            }
        }
        internal static void ResetCache() { sValues = null; }

        /// <summary>
        /// Every set writes the whole file at once in this stub. Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            if (sValues == null) return;
            try { File.WriteAllText(FilePath, JsonSerializer.Serialize(sValues)); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 here, where Unity reports the current screen or window size in
        /// pixels.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127, KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    // Input as the start feeds it: the Set* methods change state; edges (Down/Up) last until the end of the next frame.
    public static class Input
    {
        static readonly HashSet<int> sHeld = new HashSet<int>(), sDown = new HashSet<int>(), sUp = new HashSet<int>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; }

        public static bool GetMouseButton(int button) { return sHeld.Contains((int)KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return sDown.Contains((int)KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return sUp.Contains((int)KeyCode.Mouse0 + button); }
        public static bool GetKey(KeyCode key) { return sHeld.Contains((int)key); }
        public static bool GetKeyDown(KeyCode key) { return sDown.Contains((int)key); }
        public static bool GetKeyUp(KeyCode key) { return sUp.Contains((int)key); }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetAcceleration(Vector3 value) { acceleration = value; }
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
        public static void SetKey(KeyCode key, bool down)
        {
            int k = (int)key;
            if (down && sHeld.Add(k)) sDown.Add(k);
            else if (!down && sHeld.Remove(k)) sUp.Add(k);
        }
        internal static void EndFrame() { sDown.Clear(); sUp.Clear(); }
        internal static void ResetState() { EndFrame(); sHeld.Clear(); mousePosition = acceleration = Vector3.zero; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always "Desktop" here, where Unity reports the model of the device.
        /// </summary>
        public static string deviceModel { get { return "Desktop"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Random
    {
        static readonly System.Random sRandom = new System.Random();
        public static float value { get { return (float)sRandom.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * (float)sRandom.NextDouble(); }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            // Only logs the path and returns true, where Unity plays the movie full screen on
            // mobile devices.
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
    }
}
