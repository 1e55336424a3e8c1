// Stand-in for the Unity engine: time, screen, log, immediate GUI, input and the host's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum DeviceOrientation { Unknown }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int captureFramerate { get; set; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>No renderer here: a label is written to standard output.</summary>
    public static class GUI
    {
        public static Color color = Color.white;

        public static void Label(Rect position, string text) { Console.WriteLine(text); }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        static readonly Dictionary<string, int> changedAt = new Dictionary<string, int>();
        internal static int frame;

        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }

        public static float GetAxis(string axisName) { return values.TryGetValue(axisName, out float v) ? v : 0; }
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0; }
        public static bool GetButtonDown(string buttonName) { return GetButton(buttonName) && Changed(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !GetButton(buttonName) && Changed(buttonName); }

        static bool Changed(string name) { return changedAt.TryGetValue(name, out int f) && f == frame; }

        /// <summary>Host side: holds a button or axis at value (0 releases it) from the next frame on.</summary>
        public static void Set(string name, float value)
        {
            if (GetButton(name) != (value != 0)) changedAt[name] = frame + 1;
            values[name] = value;
        }

        /// <summary>Host side: the touches seen from the next frame on.</summary>
        public static void SetTouches(params Touch[] current) { touches = current; }

        internal static void Clear()
        {
            values.Clear();
            changedAt.Clear();
            touches = new Touch[0];
        }
    }

    /// <summary>The host's side of the engine: prefabs, a fresh world and the frame loop.</summary>
    public static class Host
    {
        /// <summary>A game object kept out of the scene: it never runs and no Find sees it; its copies do.</summary>
        public static GameObject Prefab(string name, string tag = "Untagged")
        {
            var go = new GameObject(name) { prefab = true, tag = tag };
            return go;
        }

        /// <summary>Destroys every object, kept ones too, and starts an empty scene with that build index.</summary>
        public static void Reset(int buildIndex)
        {
            foreach (GameObject go in Scene.objects.ToArray()) go.destroyed = true;
            Scene.objects.Clear();
            Scene.pendingDestroy.Clear();
            SceneManagement.SceneManager.Reset(buildIndex);
            Time.timeScale = 1;
            Input.Clear();
        }

        /// <summary>
        /// One frame of step seconds: Start of every behaviour not yet started, then FixedUpdate,
        /// Update, LateUpdate and OnGUI of the enabled ones on active objects, then the destroys and
        /// the scene load.
        /// </summary>
        public static void Frame(float step = 0.02f)
        {
            Input.frame++;
            Time.deltaTime = step * Time.timeScale;
            foreach (GameObject go in Scene.objects.Where(o => o.transform.parent == null).ToArray()) Scene.Wake(go);
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in waiting)
                    if (Runs(b) && !b.started)
                    {
                        b.started = true;
                        b.Call("Start");
                    }
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate", "OnGUI" })
                foreach (MonoBehaviour b in Behaviours())
                    if (Runs(b) && b.started) b.Call(message);
            Scene.EndOfFrame();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Scene.objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.live; }
    }
}
