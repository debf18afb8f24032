// Stand-in for the Unity engine: UnityEngine.UI (Button, Toggle, Image, Text, InputField, ScrollRect, Scrollbar).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color graphicColor = Color.white;
        public virtual Color color { get { return graphicColor; } set { graphicColor = value; } }

        // The target colour of the last CrossFadeColor (no fading in the stand-in).
        public Color crossFadeColor = Color.white;
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            crossFadeColor = targetColor;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Animator animator { get { return GetComponent<Animator>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition;
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public PointerEventData() : base(null) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // A copy whose listeners on objects of a copied hierarchy call the copies (Instantiate).
        internal abstract UnityEventBase CloneRemapped(System.Collections.Generic.Dictionary<object, object> map);

        internal static D Remap<D>(D d, System.Collections.Generic.Dictionary<object, object> map) where D : class
        {
            Delegate del = d as Delegate;
            object target;
            if (del != null && del.Target != null && map.TryGetValue(del.Target, out target))
                return Delegate.CreateDelegate(typeof(D), target, del.Method) as D;
            return d;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        System.Collections.Generic.List<UnityAction> calls = new System.Collections.Generic.List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction a in calls.ToArray())
            {
                try { a(); }
                catch (Exception e) { Host.LogException(e); }
            }
        }

        internal override UnityEventBase CloneRemapped(System.Collections.Generic.Dictionary<object, object> map)
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.calls = new System.Collections.Generic.List<UnityAction>();
            foreach (UnityAction a in calls) copy.calls.Add(Remap(a, map));
            return copy;
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        System.Collections.Generic.List<UnityAction<T0>> calls = new System.Collections.Generic.List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in calls.ToArray())
            {
                try { a(arg0); }
                catch (Exception e) { Host.LogException(e); }
            }
        }

        internal override UnityEventBase CloneRemapped(System.Collections.Generic.Dictionary<object, object> map)
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
            copy.calls = new System.Collections.Generic.List<UnityAction<T0>>();
            foreach (UnityAction<T0> a in calls) copy.calls.Add(Remap(a, map));
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
        public static Scene GetActiveScene() { Scene s = new Scene(); s.name = Application.loadedLevelName; return s; }
    }
}
