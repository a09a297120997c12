// Stand-in for the Unity engine (4.x API): the device, time, saved settings and levels, set by the host that plays the engine.
// It holds only what the game's scripts call; it is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The device as the host sets it; an unset axis reads 0, and a press is "down" only in the frame it begins.
    public static class Input
    {
        public static Vector3 acceleration;
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static Touch[] touches = new Touch[0];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttons = new HashSet<string>();
        static bool mouseWasHeld;
        static HashSet<string> buttonsWere = new HashSet<string>();

        public static int touchCount => touches.Length;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) && !buttonsWere.Contains(buttonName);
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !mouseWasHeld;

        internal static void EndFrame()
        {
            mouseWasHeld = mouseHeld;
            buttonsWere = new HashSet<string>(buttons);
        }

        // Puts the device back at rest, with nothing held.
        public static void Reset()
        {
            acceleration = mousePosition = default;
            mouseHeld = mouseWasHeld = false;
            touches = new Touch[0];
            axes.Clear();
            buttons.Clear();
            buttonsWere.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    // Kept for the run only.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    // Levels are registered by name with the code that builds them; no scenes are read.
    public static class Application
    {
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static string loadedLevelName { get; private set; }
        internal static string pending;

        // Drops the loaded objects and builds the level at the end of the frame.
        public static void LoadLevelAsync(string levelName) { pending = levelName; }

        public static void LoadLevel(string levelName)
        {
            pending = null;
            Engine.Clear();
            loadedLevelName = levelName;
            levels[levelName]();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
