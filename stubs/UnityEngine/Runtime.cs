// Stand-in for UnityEngine's static services: Time, Input with Unity's default axes, Random,
// Debug, Cursor, Screen, Application, PlayerPrefs (in memory) and Resources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static int s_FixedSteps;
        private static float s_TimeScale = 1;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Fixed at 0.02 with no setter here, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0, value); }
        }

        /// <summary>
        /// realtimeSinceStartup grows only by what the host passes in, not by the real clock as in
        /// Unity, and deltaTime has no Time.maximumDeltaTime cap.
        /// </summary>
        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            realtimeSinceStartup += unscaled;
            deltaTime = unscaled * s_TimeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = s_FixedSteps = 0;
            s_TimeScale = 1;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13, Escape = 27,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public static class Input
    {
        // Unity's default input axes: negative keys, then positive keys.
        private static readonly Dictionary<string, (KeyCode[] negative, KeyCode[] positive)> s_Axes = new Dictionary<string, (KeyCode[], KeyCode[])>
        {
            { "Horizontal", (new[] { KeyCode.LeftArrow, KeyCode.A }, new[] { KeyCode.RightArrow, KeyCode.D }) },
            { "Vertical", (new[] { KeyCode.DownArrow, KeyCode.S }, new[] { KeyCode.UpArrow, KeyCode.W }) },
            { "Submit", (new KeyCode[0], new[] { KeyCode.Return, KeyCode.KeypadEnter }) },
            { "Cancel", (new KeyCode[0], new[] { KeyCode.Escape }) },
        };

        public static bool GetKey(KeyCode key) { return Engine.s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.s_Down.Contains(key); }

        private static (KeyCode[] negative, KeyCode[] positive) Axis(string name)
        {
            if (!s_Axes.TryGetValue(name, out var axis))
                throw new ArgumentException("Input Button " + name + " is not setup.");
            return axis;
        }

        public static bool GetButton(string buttonName)
        {
            var axis = Axis(buttonName);
            return axis.negative.Concat(axis.positive).Any(GetKey);
        }

        public static bool GetButtonDown(string buttonName)
        {
            var axis = Axis(buttonName);
            return axis.negative.Concat(axis.positive).Any(GetKeyDown);
        }

        public static float GetAxisRaw(string axisName)
        {
            var axis = Axis(axisName);
            return (axis.positive.Any(GetKey) ? 1 : 0) - (axis.negative.Any(GetKey) ? 1 : 0);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so each session draws the same values unless InitState is called; Unity
        /// seeds itself differently each run.
        /// </summary>
        private static System.Random s_Random = new System.Random(0);

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        public static float value { get { return (float)s_Random.NextDouble(); } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble is below 1, so maxInclusive is never returned here, unlike Unity's float
            // Range.
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (v.sqrMagnitude > 1 || v.sqrMagnitude < 1e-4f);
                return v.normalized;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Write("Error: " + (message?.ToString() ?? "Null")); }
        /// <summary>
        /// Both draw methods do nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        private static void Write(string line)
        {
            EngineHost.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Application
    {
        public static string dataPath { get; internal set; } = "Assets";
        /// <summary>
        /// Only raises the host's flag and keeps running, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
    }

    /// <summary>Assets the host registered by path under a Resources folder.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.s_Assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            return Engine.s_Assets.Where(a => a.Key.StartsWith(path + "/") && systemTypeInstance.IsInstanceOfType(a.Value))
                .OrderBy(a => a.Key, StringComparer.Ordinal).Select(a => a.Value).ToArray();
        }
    }
}
