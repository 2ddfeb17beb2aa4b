// Stand-in of the Unity engine's value types, services and plain components (Vector, Color, Time,
// Application, Input, PlayerPrefs, JsonUtility, Camera, LineRenderer, ...): only what the game's
// scripts call. The host sets the input; the device and the renderer are not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public readonly Type m_Type0; public RequireComponent(Type t) { m_Type0 = t; } }

    public interface ISerializationCallbackReceiver { void OnBeforeSerialize(); void OnAfterDeserialize(); }

    /// <summary>
    /// The numeric values differ from Unity's enums; KeyCode.Escape is 27 there. Only the member
    /// names carry over, not the numbers behind them.
    /// </summary>
    public enum KeyCode { None, Escape, Menu, Home }
    public enum RuntimePlatform { Android }
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        /// <summary>
        /// This is an exact comparison. Unity's Vector2 == treats vectors closer than 1e-5 as
        /// equal, as Vector3 == does below.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => (x, y).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        /// <summary>
        /// This is an exact comparison. Unity's Color == compares approximately, through Vector4
        /// equality.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public sealed class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Atan(float f) => (float)Math.Atan(f);
    }

    /// <summary>Unity's random numbers; the scripts only name the type.</summary>
    public static class Random { }

    public static class Time
    {
        public static float time => (float)EngineHost.now;
        public static float deltaTime => EngineHost.FrameTime;
        /// <summary>
        /// This follows the simulated frame clock. In Unity it is real time since startup, which
        /// keeps running between frames and ignores timeScale.
        /// </summary>
        public static float realtimeSinceStartup => (float)EngineHost.now;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes here. Unity reports the device's actual screen size in pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;

        /// <summary>Follows the process's locale (LC_ALL, else LANG): zh_CN gives ChineseSimplified.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = new[] { "LC_ALL", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "";
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK")) return SystemLanguage.ChineseTraditional;
                if (lang.StartsWith("zh_")) return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("zh")) return SystemLanguage.Chinese;
                return lang.StartsWith("en") || lang == "" || lang == "C" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("SODOKU_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sodoku");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
        public static void Quit() => EngineHost.Quit();
        /// <summary>
        /// This only prints the URL. Unity opens it with the device's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        /// <summary>
        /// Only button 0 is tracked, so other buttons always read false. Unity reports buttons 1
        /// and 2 as well.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Press(KeyCode key) => keysDown.Add(key);
        internal static void Pointer(Vector3 position, bool pressed)
        {
            mousePosition = position;
            down |= pressed && !held;
            up |= !pressed && held;
            held = pressed;
        }
        internal static void EndFrame() { keysDown.Clear(); down = up = false; }
    }

    /// <summary>Kept in a file in persistentDataPath, written on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Data => data ??= File.Exists(file)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        public static void SetString(string key, string value) => Data[key] = value;
        public static string GetString(string key) => Data.TryGetValue(key, out var v) ? v : "";
        public static void DeleteKey(string key) => Data.Remove(key);
        /// <summary>
        /// The file is written only when Save is called. Unity also saves PlayerPrefs by itself
        /// when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(file, JsonConvert.SerializeObject(Data));
        internal static void Reload() => data = null;
    }

    /// <summary>Unity's JSON rules, handed on to Newtonsoft.Json: serialized fields only, callbacks honoured.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        sealed class UnityRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) => EngineHost.SerializedFields(t).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms)
            {
                var p = base.CreateProperty(m, ms);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                var c = base.CreateObjectContract(t);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
                {
                    c.OnSerializingCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return c;
            }
        }
    }

    /// <summary>Reads "jar:file://APK!/assets/NAME" from streamingAssetsPath/NAME, at once; a failed read
    /// leaves bytes empty and sets error.</summary>
    public sealed class WWW
    {
        public readonly byte[] bytes;
        public readonly string error;
        public bool isDone => true;
        public WWW(string url)
        {
            var i = url.IndexOf("!/assets/", StringComparison.Ordinal);
            try { bytes = File.ReadAllBytes(i >= 0 ? Path.Combine(Application.streamingAssetsPath, url.Substring(i + 9)) : new Uri(url).LocalPath); }
            catch (IOException e) { bytes = new byte[0]; error = e.Message; }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => EngineHost.SceneRoots().SelectMany(r => r.GetComponentsInChildren<Camera>())
            .FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        /// <summary>An orthographic camera over a 1080x1920 screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public sealed class Canvas : Behaviour { public Camera worldCamera; }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public sealed class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public bool useWorldSpace = true, loop;
        public float startWidth = 0.1f;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public sealed class SpriteRenderer : Renderer { public Sprite sprite; }

    /// <summary>Art is blank: a sprite only keeps its texture.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Texture : Object { public int width, height; }
    public sealed class Texture2D : Texture
    {
        internal byte[] raw;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The array is kept as given, with no size check. Unity throws when the data is shorter
        /// than the texture needs.
        /// </summary>
        public void LoadRawTextureData(byte[] data) => raw = data;
        public void Apply() { }
    }

    public sealed class BoxCollider2D : Behaviour { public Vector2 size; }

    public sealed class Animator : Behaviour
    {
        /// <summary>
        /// This only logs the trigger; no animation state changes, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name) => Debug.Log($"Animator {gameObject.name}: trigger {name}");
    }
}
