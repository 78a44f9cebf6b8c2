// Stand-in for the Unity engine: time, saved prefs, application, screen, log, resources, input
// and the script attributes. Written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>Frames step a fixed 0.02 s; deltaTime follows timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static int frameCount;
        internal static double scaledTime;
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        /// <summary>
        /// Counts frames times the fixed step, so it tracks simulated frames rather than wall-clock
        /// time as Unity does.
        /// </summary>
        public static float realtimeSinceStartup { get { return frameCount * Engine.FrameTime; } }

        internal static void Advance() { frameCount++; scaledTime += deltaTime; }
        internal static void Reset() { timeScale = 1f; frameCount = 0; scaledTime = 0; }
    }

    /// <summary>Values in memory; the host may load them from and save them to a file.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save(string file)
        {
            List<string> lines = new List<string>();
            foreach (var pair in values)
                lines.Add((pair.Value is int ? "i" : "f") + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(file, lines);
        }

        public static void Load(string file)
        {
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[0] == "i") SetInt(parts[1], int.Parse(parts[2], CultureInfo.InvariantCulture));
                else SetFloat(parts[1], float.Parse(parts[2], CultureInfo.InvariantCulture));
            }
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Screen
    {
        public static int sleepTimeout;
        /// <summary>
        /// Fixed, writable sizes with no window behind them, unlike Unity, where width and height
        /// are read-only and follow the real display.
        /// </summary>
        public static int width = 800;
        public static int height = 600;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>Prints to standard output and keeps what was logged.</summary>
    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        public static void Log(object message) { Write(Convert.ToString(message)); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        /// <summary>Lines show only in the editor's scene view; there is none here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        static void Write(string line)
        {
            lines.Add(line);
            Console.WriteLine(line);
        }
    }

    /// <summary>Serves what the host registered under a path.</summary>
    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        public static void Register(string path, Object asset)
        {
            assets.RemoveAll(a => a.Key == path);
            assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return assets.Find(a => a.Key == path && systemTypeInstance.IsInstanceOfType(a.Value)).Value;
        }

        public static Object[] LoadAll(string path)
        {
            // Any key starting with the text matches, so "Enemy" also returns assets under
            // "EnemyBoss/...", unlike Unity, which loads the assets in the folder at that path.
            return assets.FindAll(a => a.Key.StartsWith(path, StringComparison.Ordinal)).ConvertAll(a => a.Value).ToArray();
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Mouse and touches as the host sets them between frames. A touch begins, moves or
    /// stays, and ends for one frame when lifted.</summary>
    public static class Input
    {
        static bool mouseDown;
        static readonly List<Touch> current = new List<Touch>();
        static readonly List<bool> seen = new List<bool>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only the left button is tracked and any other button reads false, unlike Unity, which
        /// reports each mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
        public static int touchCount { get { return current.Count; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static Touch[] touches { get { return current.ToArray(); } }

        public static void SetMouse(bool down, Vector3 position)
        {
            mouseDown = down;
            mousePosition = position;
        }

        /// <summary>Puts fingers down at the points; with none, lifts them all.</summary>
        public static void SetTouches(params Vector2[] points)
        {
            for (int i = 0; i < Math.Max(points.Length, current.Count); i++)
            {
                Touch t = i < current.Count ? current[i] : new Touch { phase = TouchPhase.Began };
                if (i >= points.Length) t.phase = TouchPhase.Ended;
                else
                {
                    if (i < current.Count) t.phase = (t.position - points[i]).magnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
                    t.position = points[i];
                }
                if (i < current.Count) { current[i] = t; seen[i] = false; }
                else { current.Add(t); seen.Add(false); }
            }
        }

        internal static void NextFrame()
        {
            for (int i = current.Count - 1; i >= 0; i--)
            {
                if (!seen[i]) { seen[i] = true; continue; }
                if (current[i].phase == TouchPhase.Ended) { current.RemoveAt(i); seen.RemoveAt(i); continue; }
                current[i] = new Touch { position = current[i].position, phase = TouchPhase.Stationary };
            }
        }

        internal static void Reset()
        {
            mouseDown = false;
            mousePosition = Vector3.zero;
            current.Clear();
            seen.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>The load takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.RequestLoad(sceneName, mode); }
    }
}
