// Stand-in for the Unity engine: values, the player's services (time, input, settings, logging, JSON)
// and the components that the game's scripts use, with the engine's meaning.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine.Rendering;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Rotates z degrees around z, then x around x, then y around y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        }

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>min inclusive, max exclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage { English = 10, Spanish = 34 }

    public static class Application
    {
        /// <summary>What the host sets; reachable by default.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>Spanish where the machine's language (LANG) is, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English; }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void Quit() { Engine.quit = true; }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory, written by Save.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        internal static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Prefs[key] = value; }

        /// <summary>
        /// Only Save writes the file. Unity also saves PlayerPrefs when the application quits,
        /// which this stub does not.
        /// </summary>
        public static void Save() { File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        /// <summary>
        /// Warnings and errors are printed just as Log prints, with no severity mark, unlike
        /// Unity's console.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine(message); }

        public static void LogException(Exception e)
        {
            string where = e.TargetSite == null ? "" : " (in " + e.TargetSite.DeclaringType?.Name + "." + e.TargetSite.Name + ")";
            Console.WriteLine(e.GetType().Name + ": " + e.Message + where);
        }
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index) { level = index; }

        public static int GetQualityLevel() { return level; }
    }

    public static class Graphics
    {
        public static GraphicsTier activeTier { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>Stable for this machine.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// IncludeFields fills public fields only. Unity's JsonUtility also fills private fields
        /// marked SerializeField, which stay at their defaults here.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Fills the public fields whose names match the JSON keys.</summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    /// <summary>Reads a local file.</summary>
    public class WWW
    {
        public WWW(string url) { bytes = File.ReadAllBytes(url); }

        public bool isDone { get { return true; } }
        public byte[] bytes { get; private set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, unlike Unity, which reports the size of the actual screen or
        /// window.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum TextAnchor { MiddleCenter = 4 }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;

        /// <summary>About half the font size a character, 1.2 font sizes high.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize == 0 ? 14 : fontSize;
            return new Vector2(content.text.Length * size * 0.5f, size * 1.2f);
        }
    }

    public class GUISkin
    {
        public GUIStyle box { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>
        /// Nothing is drawn and position is ignored; only the text is kept in Engine.guiBox.
        /// </summary>
        public static void Box(Rect position, string text) { Engine.guiBox = text; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class AsyncOperation
    {
        internal int index;

        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser { get { return Active.localUser; } }
    }

    public class Sprite : Object
    {
        /// <summary>A blank placeholder with a name.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; private set; }
    }

    /// <summary>Prints what it plays and stops; plays for its clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float end = -1;

        public bool isPlaying { get { return Time.time < end; } }

        public void Play()
        {
            end = Time.time + (clip != null ? clip.length : 0);
            Console.WriteLine("sound: " + name);
        }

        public void Stop()
        {
            if (isPlaying)
                Console.WriteLine("sound stopped: " + name);
            end = -1;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Canvas : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;

        public void Stop() { isPlaying = false; }
    }

    /// <summary>Keeps its parameters; "visible" shows or hides the CanvasGroup on its own object.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (name == "visible" && group != null)
            {
                group.alpha = value ? 1 : 0;
                group.interactable = group.blocksRaycasts = value;
            }
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsTier { Tier1, Tier2, Tier3 }
}

namespace UnityEngine.AI
{
    /// <summary>Only here so that the namespace exists; nothing uses it.</summary>
    public class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    /// <summary>The platform before another is activated: nobody signed in.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return false; } }
    }
}
