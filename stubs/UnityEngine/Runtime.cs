// Stand-in for the Unity engine's runtime services (Time, Input, Screen, Application, Resources,
// Debug) and the attributes the scripts carry. Input.SetAxis/SetKey, Resources.Add,
// Application.AddScene and Application.QuitRequested are the host side, not Unity API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double Now;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)Now; } }

        internal static void Advance(float seconds)
        {
            deltaTime = seconds;
            Now += seconds;
        }
    }

    public enum KeyCode { Space, E, Escape, LeftShift }

    public static class Input
    {
        private static readonly Dictionary<string, float> _Axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> _Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _HeldLastFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _Down = new HashSet<KeyCode>();

        /// <summary>
        /// Returns the value set by the host at once, without the gradual ramp Unity applies to
        /// keyboard-driven axes.
        /// </summary>
        public static float GetAxis(string axis)
        {
            float value;
            return _Axes.TryGetValue(axis, out value) ? value : 0f;
        }

        public static bool GetKey(KeyCode key) { return _Held.Contains(key); }

        /// <summary>True on the first frame a key is held.</summary>
        public static bool GetKeyDown(KeyCode key) { return _Down.Contains(key); }

        public static void SetAxis(string axis, float value) { _Axes[axis] = value; }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) _Held.Add(key);
            else _Held.Remove(key);
        }

        internal static void NextFrame()
        {
            _Down.Clear();
            foreach (KeyCode key in _Held) if (!_HeldLastFrame.Contains(key)) _Down.Add(key);
            _HeldLastFrame = new HashSet<KeyCode>(_Held);
        }

        internal static void Reset()
        {
            _Axes.Clear();
            _Held.Clear();
            _HeldLastFrame.Clear();
            _Down.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static string PendingScene;
        internal static AsyncOperation PendingOperation;

        public static string loadedLevelName { get; internal set; }

        /// <summary>Set by Quit, for the host to read.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>What LoadLevel and LoadLevelAsync run for that scene.</summary>
        public static void AddScene(string name, Action build) { Scenes[name] = build; }

        /// <summary>The load happens at the end of the frame: every object not kept is destroyed, then the scene is built.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            PendingScene = name;
            PendingOperation = new AsyncOperation();
            return PendingOperation;
        }

        public static void LoadLevel(string name) { LoadLevelAsync(name); }

        public static void Quit() { QuitRequested = true; }

        internal static void Reset()
        {
            Scenes.Clear();
            PendingScene = null;
            loadedLevelName = null;
            QuitRequested = false;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        /// <summary>A GameObject added here leaves the scene and gets no messages.</summary>
        public static void Add(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                foreach (GameObject part in go.Hierarchy()) Host.Objects.Remove(part);
                go.ActiveSelf = true;
            }
            Assets[path] = asset;
        }

        public static Object Load(string path)
        {
            Object asset;
            return Assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>
        /// Unloads nothing and returns an operation that is already done, while Unity frees the
        /// assets nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public static class Debug
    {
        /// <summary>
        /// Empty here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public abstract class PropertyAttribute : Attribute { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
