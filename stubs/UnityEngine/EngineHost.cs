// Stand-in of the Unity engine's player loop: scenes, object lifetimes, messages, frames,
// coroutines and Instantiate. The host (the Player, the tests) registers a builder per scene and runs
// frames; what the game computes is left to the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> all = new List<Component>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int suspend;
        static string pendingScene;
        internal static double now;

        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Marks an object made by a scene builder as a prefab: outside the scene, never woken.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            roots.Remove(go);
            return go;
        }

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void Pointer(Vector3 screenPosition, bool pressed) => Input.Pointer(screenPosition, pressed);

        /// <summary>A touch on an object: enter, down, up and click, sent to its handlers.</summary>
        public static void Touch(GameObject target)
        {
            var e = new EventSystems.PointerEventData();
            foreach (var h in target.GetComponents<EventSystems.IPointerEnterHandler>()) h.OnPointerEnter(e);
            foreach (var h in target.GetComponents<EventSystems.IPointerDownHandler>()) h.OnPointerDown(e);
            foreach (var h in target.GetComponents<EventSystems.IPointerUpHandler>()) h.OnPointerUp(e);
            foreach (var h in target.GetComponents<EventSystems.IPointerClickHandler>()) h.OnPointerClick(e);
        }

        public static IEnumerable<GameObject> SceneRoots() => roots.Where(r => !r.destroyed).ToList();
        internal static void AddRoot(GameObject go) { if (!go.isPrefab) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static void LoadScene(string name) => pendingScene = name;

        static GameObject Root(GameObject g) { var t = g.transform; while (t.parentT != null) t = t.parentT; return t.gameObject; }
        static bool Live(Component c) => !c.destroyed && !Root(c.gameObject).isPrefab;

        /// <summary>Loads a scene now: the old scene's objects are destroyed, the builder makes the new ones, then they wake.</summary>
        public static void Load(string name)
        {
            pendingScene = null;
            var key = builders.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            foreach (var r in roots.ToList()) DestroyNow(r);
            roots.Clear();
            ActiveScene = key;
            suspend++;
            try { builders[key](); } finally { suspend--; }
            foreach (var c in all.ToList()) if (Live(c) && c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>One frame of 1/60 s: Start, FixedUpdate, Update, coroutines, tweens, destroys, end of frame, scene load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Time advances by exactly 1/60 s per frame, and FixedUpdate below runs once per
            // frame. In Unity, frame time varies and FixedUpdate runs on its own fixed step, zero
            // or more times per frame.
            now += FrameTime;
            var live = Running();
            foreach (var c in live)
                if (started.Add(c) && Call(c, "Start") is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
            foreach (var c in Running()) Call(c, "FixedUpdate");
            foreach (var c in Running()) Call(c, "Update");
            Tick(false);
            DG.Tweening.DOTween.Tick(FrameTime);
            DestroyQueued();
            Tick(true);
            DestroyQueued();
            Input.EndFrame();
            if (pendingScene != null) Load(pendingScene);
        }

        public static void Frames(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++) Frame();
        }

        /// <summary>The phone's system ends the app: OnApplicationQuit on every live script.</summary>
        public static void Quit()
        {
            // Unity, after OnApplicationQuit, also disables and destroys the scene's objects,
            // calling OnDisable and OnDestroy. This only calls OnApplicationQuit on live, awoken
            // scripts and sets QuitRequested. Frame never checks that flag, so frames go on until
            // the host stops calling it.
            foreach (var c in all.ToList()) if (Live(c) && awoken.Contains(c)) Call(c, "OnApplicationQuit");
            QuitRequested = true;
        }

        static List<Component> Running() =>
            all.Where(c => c is MonoBehaviour b && Live(c) && awoken.Contains(c) && b.isActiveAndEnabled).ToList();

        internal static object Call(Component c, string message)
        {
            var type = c.GetType();
            if (!messages.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || !awoken.Add(c)) return;
            Call(c, "Awake");
            if (b.enabled && !c.destroyed) Call(c, "OnEnable");
        }

        internal static void Added(Component c)
        {
            all.Add(c);
            if (suspend == 0 && Live(c) && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void ActiveChanged(GameObject g, bool active)
        {
            if (suspend > 0 || !Live(g.transform)) return;
            foreach (var c in g.GetComponentsInChildren<MonoBehaviour>(true).Where(c => active ? c.gameObject.activeInHierarchy : ActiveUpTo(c.transform, g.transform)))
            {
                if (!active && !awoken.Contains(c)) continue;
                if (active && !awoken.Contains(c)) { Wake(c); continue; }
                if (!c.enabled) continue;
                if (!active) StopCoroutines(c);
                Call(c, active ? "OnEnable" : "OnDisable");
            }
        }

        static bool ActiveUpTo(Transform t, Transform top)
        {
            for (; t != top; t = t.parentT) if (!t.gameObject.activeSelf) return false;
            return true;
        }

        internal static void Destroy(Object o) { if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o); }

        static void DestroyQueued()
        {
            while (toDestroy.Count > 0)
            {
                var o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c) DestroyComponent(c);
            }
        }

        static void DestroyNow(GameObject g)
        {
            foreach (Transform child in g.transform) DestroyNow(child.gameObject);
            foreach (var c in g.components.ToList()) DestroyComponent(c);
            if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            roots.Remove(g);
            g.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (awoken.Contains(c))
            {
                if (((Behaviour)c).isActiveAndEnabled) Call(c, "OnDisable");
                Call(c, "OnDestroy");
            }
            StopCoroutines(c as MonoBehaviour);
            DG.Tweening.DOTween.Kill(c);
            c.gameObject.components.Remove(c);
            all.Remove(c);
            awoken.Remove(c);
            started.Remove(c);
            c.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; routines.Remove(co); } }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in routines.Where(r => r.owner == (object)owner).ToList()) StopCoroutine(co);
        }

        static void Step(Coroutine co)
        {
            co.wait = null;
            co.resumeAt = 0;
            co.endOfFrame = false;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); break; }
                if (!more) { co.stack.Pop(); continue; }
                co.yieldFrame = Time.frameCount;
                switch (top.Current)
                {
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case Coroutine other: co.wait = other; return;
                    case WaitForSeconds w: co.resumeAt = now + w.seconds - 1e-6; return;
                    case WaitForEndOfFrame _: co.endOfFrame = true; return;
                    default: return;
                }
            }
            StopCoroutine(co);
        }

        static void Tick(bool endOfFrame)
        {
            foreach (var co in routines.ToList())
            {
                if (co.done || co.endOfFrame != endOfFrame || (co.wait != null && !co.wait.done) || now < co.resumeAt) continue;
                if (!endOfFrame && co.yieldFrame >= Time.frameCount) continue;
                Step(co);
            }
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original)
        {
            var srcGo = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            suspend++;
            GameObject clone;
            try
            {
                clone = CloneTree(srcGo, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc) CopyFields(sc, pair.Value, map);
                // Only the root's position is taken from the source's world values. Its
                // localEulerAngles stay as copied from the source's local ones. Unity gives the
                // clone the source's world rotation, so a source under a rotated parent comes out
                // turned differently here.
                clone.transform.localPosition = srcGo.transform.position;
                clone.name += "(Clone)";
            }
            finally { suspend--; }
            if (suspend == 0 && clone.activeInHierarchy)
                foreach (var c in clone.GetComponentsInChildren<Component>()) Wake(c);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActive(src.activeSelf);
            if (parent != null) go.transform.SetParent(parent, false);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                all.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Unity's serialization rules: public or [SerializeField] fields of serializable types.</summary>
        internal static bool Serialized(FieldInfo f) =>
            !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral && !f.IsStatic
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType);

        internal static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            // Unity does not serialize an array or List whose element type is itself an array or
            // List. This recursion accepts such nesting, so Instantiate and JsonUtility here copy
            // fields that Unity would drop.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.Namespace == "System" || t.IsAbstract) return false;
            // Any struct that reaches this line counts as serializable. Unity serializes a
            // user-defined struct only when it carries [Serializable], apart from its own built-in
            // types such as Vector3.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Events.UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            if (v.GetType().IsValueType) return v;
            var obj = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, obj, map);
            return obj;
        }

        /// <summary>For tests: forget every object and time, as a new start of the program.</summary>
        public static void Reset()
        {
            foreach (var r in roots.ToList()) DestroyNow(r);
            roots.Clear(); all.Clear(); awoken.Clear(); started.Clear(); routines.Clear(); toDestroy.Clear();
            pendingScene = null; QuitRequested = false; now = 0; Time.frameCount = 0;
            PlayerPrefs.Reload();
            Input.EndFrame();
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine wait;
        internal double resumeAt;
        internal bool endOfFrame, done;
        internal int yieldFrame;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
