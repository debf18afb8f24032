// Stand-in for the Unity engine: UnityEngine.UI (Button, Toggle, Image, Text, InputField, ScrollRect, Scrollbar),
// UnityEngine.EventSystems (drag handlers), UnityEngine.Events (UnityEvent) and UnityEngine.SceneManagement.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color graphicColor = Color.white;
        public Color color { get { return graphicColor; } set { graphicColor = value; } }

        // No fading in the stand-in: color is left as it is.
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Animator animator { get { return GetComponent<Animator>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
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

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        // 1 shows the top of the content, 0 its bottom: the content moves over the height the view (this rect) doesn't show.
        public float verticalNormalizedPosition
        {
            get { float range = Range(); return range <= 0 ? 1 : 1 - content.anchoredPosition.y / range; }
            set { content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - value) * Range()); }
        }

        /// <summary>
        /// Takes both heights from sizeDelta, which matches the real height only when a rect's
        /// anchors meet. Unity's ScrollRect measures the content's and the viewport's actual
        /// bounds.
        /// </summary>
        float Range() { return content.sizeDelta.y - GetComponent<RectTransform>().sizeDelta.y; }

        // A drag moves the content with the pointer, vertically and within its range (the host calls it while dragging).
        public void OnDrag(EventSystems.PointerEventData eventData)
        {
            // Hard-clamps to the range with no elastic overshoot or inertia, unlike Unity's
            // default Elastic movement, and moves the content vertically only.
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, Mathf.Clamp(content.anchoredPosition.y + eventData.delta.y, 0, Range()));
        }
    }
}

namespace UnityEngine.EventSystems
{
    // Made by the host (new PointerEventData()) when it drags.
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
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
    // Scripts import the namespace (BtnShequ, SelectTest, BtnTestClcik, BtnShare) and call nothing in it.
    public static class SceneManager { }
}
