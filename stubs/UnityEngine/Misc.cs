// Stand-in for the rest of the Unity engine that this project's scripts call: Time, Screen,
// PlayerPrefs (kept in a file), Debug, Application, Input, Camera, Resources, scene loading,
// placeholder Sprite/Texture assets, Animator, particles and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => Engine.Step * timeScale;
        public static float unscaledDeltaTime => Engine.Step;
        public static float time => (float)Engine.time;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 here, while Unity reports the real screen or window size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Stand-in only: the file the prefs are kept in across runs; reads it now.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
        }

        public static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(p => $"{p.Key}\t{(p.Value is int ? "int" : "float")}\t{Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"));
        }

        public static void DeleteAll() => values.Clear();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the address, while Unity's OpenURL opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; private set; }

        /// <summary>
        /// The last Camera made becomes main here, while Unity's main is the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public Camera() { main = this; }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

        // The NGUI root makes the screen 2 world units high, centred on the origin.
        internal static Vector3 WorldToScreen(Vector3 w) =>
            new Vector3(w.x * Screen.height / 2f + Screen.width / 2f, w.y * Screen.height / 2f + Screen.height / 2f, 0);
    }

    public class Sprite : Object
    {
        /// <summary>Stand-in only: a blank placeholder with the asset's name.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        /// <summary>Stand-in only: a blank placeholder with the asset's name.</summary>
        public Texture(string name) { this.name = name; }
    }

    public static class Resources
    {
        /// <summary>Loads the clips under Resources/PATH beside the program.</summary>
        public static Object[] LoadAll(string path)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir)) return new Object[0];
            // Loads only .wav files, as clips in file-name order, while Unity's LoadAll returns
            // assets of every type under the path.
            return Directory.GetFiles(dir, "*.wav").OrderBy(f => f).Select(f => (Object)AudioClip.FromWav(f)).ToArray();
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Empty here, while Unity sets the named trigger on the animator.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How far the particles have run.</summary>
        public float time;

        /// <summary>
        /// Only moves the time counter and ignores withChildren, while Unity's Simulate actually
        /// advances the particles.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) => time = restart ? t : time + t;
    }

    public class ParticleSystemRenderer : Component
    {
        public int sortingOrder;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        internal double startTime;
        public bool allowSceneActivation = true;
        public bool isDone;

        // Loading takes 0.3 s; without activation the progress stops at 0.9, as in Unity.
        public float progress => isDone ? 1f : Math.Min(0.9f, (float)((Engine.time - startTime) / 0.3 * 0.9));
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.pendingLoad = new AsyncOperation { sceneIndex = sceneBuildIndex, startTime = Engine.time };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
