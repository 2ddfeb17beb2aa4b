// Stand-in of Unity's UI, EventSystems and Events: components that hold text, colour and clicks.
// Nothing is drawn; a touch is the host calling the pointer handlers of the object touched.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Persistent calls are the scene's wiring (cloned with the object); runtime listeners are not.</summary>
    public abstract class UnityEventBase
    {
        internal List<(Object target, MethodInfo method, object[] args)> persistent = new List<(Object, MethodInfo, object[])>();

        /// <summary>The scene file's wiring: a call of target's public method with fixed arguments.</summary>
        public void AddPersistentListener(Object target, string method, params object[] args) =>
            persistent.Add((target, target.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray()), args));

        protected void InvokePersistent()
        {
            foreach (var (target, method, args) in persistent.ToList())
                if (target != null) method.Invoke(target, args);
        }

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => (map.TryGetValue(p.target, out var t) ? (Object)t : p.target, p.method, p.args)).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (var l in listeners.ToList()) l();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public Vector2 position; }

    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour { public Color color = Color.white; }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Texture texture; }
    public class Text : Graphic { public string text = ""; }

    /// <summary>
    /// The pointer handlers do nothing here, so hovering or pressing changes no colour. Unity's
    /// Selectable, by default, tints its target graphic on these events.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// The pointer's button is not checked here, so any click fires onClick. Unity fires it
        /// only for the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
        public virtual void OnSubmit(BaseEventData eventData) => OnPointerClick(null);
    }

    /// <summary>
    /// Children are never arranged in this stub, unlike Unity, which lays them out by cell size,
    /// padding and constraint.
    /// </summary>
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100);
        public RectOffset padding = new RectOffset(0, 0, 0, 0);
        public Constraint constraint;
        public int constraintCount = 2;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
    public class AsyncOperation : YieldInstruction { }

    /// <summary>Loads at the end of the frame; names match without regard to case.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) { EngineHost.LoadScene(sceneName); return new AsyncOperation(); }
        public static Scene GetActiveScene() => new Scene { name = EngineHost.ActiveScene };
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Unity Analytics is a service that is not rebuilt: events are printed.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Debug.Log("Analytics: " + customEventName);
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
    }
}
