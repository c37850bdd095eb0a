// Stand-in for Unity's runtime services and value types: Time, Screen, Input, Application,
// PlayerPrefs (kept in a file), JsonUtility (Newtonsoft.Json with Unity's field rules), Resources,
// Debug, Physics, the Android bridge, colours, vectors and curves. Called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>What the device reports to the player: opened URLs, ads, billing, sign-in, analytics.</summary>
    public static class Device
    {
        public static Action<string> Print = s => { };
        public static readonly List<string> Events = new List<string>();
        public static void Report(string e) { Events.Add(e); Print(e); }
        public static int SdkInt = 28;
        public static int VersionCode = 4;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
        internal static void Reset() { time = deltaTime = 0; timeScale = 1; }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        internal static void Reset() { width = 1080; height = 1920; }
    }

    public enum KeyCode { None, Escape, W }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;
        /// <summary>The object under the current touch (what a raycast from the pointer hits).</summary>
        public static GameObject touched;
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int downFrame;
        public static bool GetKeyDown(KeyCode k) { return downFrame == EngineLoop.FrameCount && down.Contains(k); }
        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode k) { down.Clear(); down.Add(k); downFrame = EngineLoop.FrameCount + 1; }
        internal static void Reset() { touched = null; down.Clear(); deviceOrientation = DeviceOrientation.Portrait; }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always Android here, while Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version = "2.02";
        /// <summary>
        /// Records the URL through Device.Report instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Device.Report("[url] " + url); }
        public static void Quit() { EngineLoop.Quit(); }
        internal static void Reset() { internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the player keeps the preferences in; null keeps them in memory.</summary>
        public static string FilePath;
        static Dictionary<string, object> prefs;
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = FilePath != null && File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                return prefs;
            }
        }
        internal static void Reset() { prefs = null; }
        public static bool HasKey(string k) { return Prefs.ContainsKey(k); }
        public static void DeleteAll() { Prefs.Clear(); }
        public static void Save() { if (FilePath != null) File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs)); }
        public static int GetInt(string k, int d = 0) { return Prefs.TryGetValue(k, out var v) ? Convert.ToInt32(v) : d; }
        public static string GetString(string k, string d = "") { return Prefs.TryGetValue(k, out var v) ? v.ToString() : d; }
        public static void SetInt(string k, int v) { Prefs[k] = v; }
        public static void SetString(string k, string v) { Prefs[k] = v; }
    }

    public static class JsonUtility
    {
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var list = new List<MemberInfo>();
                for (var k = t; k != null && k != typeof(object); k = k.BaseType)
                    list.InsertRange(0, k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(EngineLoop.Serialized));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization s)
            {
                var p = base.CreateProperty(m, s);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                var c = base.CreateObjectContract(t);
                var ctor = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(k => k.GetParameters().All(p => p.HasDefaultValue));
                c.DefaultCreator = () => ctor != null ? ctor.Invoke(ctor.GetParameters().Select(p => p.DefaultValue).ToArray())
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                return c;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFields() };
        public static string ToJson(object o) { return JsonConvert.SerializeObject(o, settings); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }

    public class TextAsset : Object { public string text { get; internal set; } }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.* beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var file = Directory.Exists(Path.GetDirectoryName(full))
                ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            // Only text assets load, and any other type gives null, where Unity would also load
            // sprites, audio clips and other assets.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset { text = File.ReadAllText(file), name = Path.GetFileName(path) };
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Log and LogWarning print nothing while Quiet is true, which is its default, whereas
        /// Unity always writes them to the log.
        /// </summary>
        public static bool Quiet = true;
        public static readonly List<string> Errors = new List<string>();
        public static void Log(object m) { if (!Quiet) Console.WriteLine(m); }
        public static void LogWarning(object m) { if (!Quiet) Console.WriteLine("warning: " + m); }
        public static void LogError(object m) { Errors.Add(m.ToString()); Console.Error.WriteLine("error: " + m); }
        public static void LogException(Exception e) { LogError(e.ToString()); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color grey { get { return gray; } }
        public static Color Lerp(Color x, Color y, float t)
        {
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>Linear between keys.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return t;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Clamp01(float f) { return Math.Clamp(f, 0, 1); }
    }

    public static class Random
    {
        public static System.Random Source = new System.Random();
        /// <summary>Excludes its maximum.</summary>
        public static int Range(int min, int max) { return Source.Next(min, max); }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        float _volume = 1;
        public float volume { get { return _volume; } set { _volume = Math.Clamp(value, 0f, 1f); } }
        /// <summary>
        /// Plays nothing, unlike Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { public Vector3 size; }

    public struct Ray { }
    public struct RaycastHit { public Collider collider; }

    public class Camera : Behaviour
    {
        public float aspect = 1, orthographicSize = 1;
        /// <summary>
        /// Returns an empty ray whatever the point, while Unity builds the ray from the camera
        /// through that screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(); }
    }

    public static class LayerMask
    {
        public static readonly List<string> Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Interact" };
        /// <summary>
        /// A name not in the list gives IndexOf -1, and because C# masks the shift count, that sets
        /// bit 31, whereas Unity leaves unknown names out of the mask.
        /// </summary>
        public static int GetMask(params string[] names) { return names.Aggregate(0, (m, n) => m | 1 << Names.IndexOf(n)); }
    }

    public static class Physics
    {
        /// <summary>Hits the collider of the object under the current touch, when its layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int mask)
        {
            var c = Input.touched ? Input.touched.GetComponent<Collider>() : null;
            hit = new RaycastHit { collider = c };
            // Ignores the ray and the distance and still hits a disabled collider, while Unity
            // casts along the ray and skips disabled colliders.
            return c != null && (mask & 1 << c.gameObject.layer) != 0;
        }
    }

    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name) { return new IntPtr(1); }
        public static IntPtr GetStaticFieldID(IntPtr c, string name, string sig) { return new IntPtr(2); }
        /// <summary>
        /// Returns Device.SdkInt for any class and field.
        /// </summary>
        public static int GetStaticIntField(IntPtr c, IntPtr field) { return Device.SdkInt; }
    }

    public class AndroidJavaObject
    {
        protected string what;
        public AndroidJavaObject(string what) { this.what = what; }
        public T Call<T>(string method, params object[] args)
        {
            // Every method but getPackageName returns a new AndroidJavaObject instead of the Java
            // result Unity returns, so asking for a type such as int throws an
            // InvalidCastException.
            return method == "getPackageName" ? (T)(object)"com.example.numberpuzzle" : (T)(object)new AndroidJavaObject(method);
        }
        /// <summary>
        /// Gives Device.VersionCode for any field name.
        /// </summary>
        public T Get<T>(string field) { return (T)(object)Device.VersionCode; }
        public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(field); }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string name) : base(name) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the current scene at the end of the frame.</summary>
        public static void LoadScene(string name) { EngineLoop.pendingScene = name; }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string e, IDictionary<string, object> data)
        {
            Device.Report("[analytics] " + e + (data.Count > 0 ? " " + string.Join(",", data.Select(p => p.Key + "=" + p.Value)) : ""));
        }
    }
}
