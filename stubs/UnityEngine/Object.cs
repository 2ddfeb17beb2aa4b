// Stand-in of the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): only what the game's scripts call. Unity is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName;
        public virtual string name { get => objName; set => objName = value; }

        static bool dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => dead(a) || dead(b) ? dead(a) && dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj) => EngineHost.Destroy(obj);
        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Instantiate(original);
        public static Object Instantiate(Object original) => EngineHost.Instantiate(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isPrefab;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.AddRoot(this);
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) EngineHost.ActiveChanged(this, activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            EngineHost.Added(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            void walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) return;
                found.AddRange(t.gameObject.GetComponents<T>());
                foreach (Transform c in t) walk(c);
            }
            walk(transform);
            return found.ToArray();
        }

        /// <summary>An active object by name, or by a path of names from a root ("/A/B" or "A/B").</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var root in EngineHost.SceneRoots())
            {
                if (parts.Length > 1)
                {
                    var t = root.name == parts[0] ? root.transform.Find(string.Join("/", parts.Skip(1))) : null;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                var hit = root.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name);
                if (hit != null) return hit.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// This is read-only here. In Unity, enabled has a setter that calls OnEnable or OnDisable,
        /// so scripts cannot switch a component on or off in this stub.
        /// </summary>
        public bool enabled => m_Enabled;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        /// <summary>
        /// A coroutine starts even on an inactive object here. Unity refuses with an error when the
        /// GameObject is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutine(routine);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>A direct child by name, or a path of names below this transform.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            var euler = eulerAngles;
            if (parentT != null) parentT.children.Remove(this); else EngineHost.RemoveRoot(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this); else EngineHost.AddRoot(gameObject);
            // World position and summed Euler angles are kept, but scale is not. Unity's SetParent
            // with worldPositionStays also adjusts localScale to keep the world scale.
            if (worldPositionStays) { position = world; eulerAngles = euler; }
        }

        public Vector3 eulerAngles
        {
            // Euler angles are added per axis. That matches Unity only when parent and child turn
            // about the same single axis, since Unity composes rotations as quaternions.
            get => parentT == null ? localEulerAngles : parentT.eulerAngles + localEulerAngles;
            set => localEulerAngles = parentT == null ? value : value - parentT.eulerAngles;
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            // Only this transform's own localScale is applied, while position already carries its
            // ancestors. Unity's TransformPoint applies every ancestor's scale, so results differ
            // under a scaled grandparent.
            var s = new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            return position + Rotate(s, eulerAngles, false);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var r = Rotate(p - position, eulerAngles, true);
            return new Vector3(r.x / localScale.x, r.y / localScale.y, r.z / localScale.z);
        }

        // Unity turns around z, then x, then y.
        static Vector3 Rotate(Vector3 v, Vector3 e, bool inverse)
        {
            var sign = inverse ? -1 : 1;
            Vector3 z(Vector3 a) => turn(a.x, a.y, e.z * sign, (x, y) => new Vector3(x, y, a.z));
            Vector3 x(Vector3 a) => turn(a.y, a.z, e.x * sign, (y, zz) => new Vector3(a.x, y, zz));
            Vector3 y(Vector3 a) => turn(a.z, a.x, e.y * sign, (zz, xx) => new Vector3(xx, a.y, zz));
            return inverse ? z(x(y(v))) : y(x(z(v)));
        }

        static Vector3 turn(float a, float b, float degrees, Func<float, float, Vector3> make)
        {
            var r = degrees * Mathf.Deg2Rad;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return make(a * c - b * s, a * s + b * c);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax = Vector2.one, offsetMin, offsetMax;
    }
}
