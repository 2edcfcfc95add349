// Stand-in for the engine's UI, events and event-system types (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems). State only: nothing is drawn, and the start raises the pointer and drag
// events itself.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => _calls.Add(call);

        public void RemoveListener(UnityAction call) => _calls.Remove(call);

        public void RemoveAllListeners() => _calls.Clear();

        public void Invoke()
        {
            foreach (var call in _calls.ToArray()) call();
        }

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy._calls = new List<UnityAction>(_calls);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _calls.Add(call);

        public void RemoveListener(UnityAction<T0> call) => _calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in _calls.ToArray()) call(arg0);
        }

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent<T0>)MemberwiseClone();
            copy._calls = new List<UnityAction<T0>>(_calls);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public GameObject pointerEnter;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
        public bool preserveAspect { get; set; }
    }

    public class Text : Graphic
    {
        [SerializeField]
        protected string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    // The normalized position follows the content's place in its parent, the viewport, and
    // onValueChanged is raised whenever it changes.
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        private Vector2? _previous;

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float flexibleWidth => -1;

        public Vector2 normalizedPosition
        {
            get
            {
                var room = Room();
                var at = content.anchoredPosition;
                return new Vector2(room.x > 0 ? -at.x / room.x : 0, room.y > 0 ? -at.y / room.y : 0);
            }
            set
            {
                var room = Room();
                var at = content.anchoredPosition;
                content.anchoredPosition = new Vector2(room.x > 0 ? -value.x * room.x : at.x, room.y > 0 ? -value.y * room.y : at.y);
                Update();
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, normalizedPosition.y); }
        }

        // How far the content can move inside its parent, the viewport.
        private Vector2 Room() => content.sizeDelta - ((RectTransform)content.parent).sizeDelta;

        private void Update()
        {
            var position = normalizedPosition;
            bool changed = _previous.HasValue && position != _previous.Value;
            _previous = position;
            if (changed) onValueChanged.Invoke(position);
        }

        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }
    }

    /// <summary>
    /// Empty here, so children are not arranged, while Unity's VerticalLayoutGroup stacks its
    /// children's rects from top to bottom.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    /// <summary>
    /// Empty here, so no size is changed, while Unity's ContentSizeFitter can resize its
    /// RectTransform to the content's preferred size.
    /// </summary>
    public class ContentSizeFitter : MonoBehaviour
    {
    }

    /// <summary>
    /// Empty here, so toggles are not linked, while Unity's ToggleGroup lets at most one of its
    /// toggles be on.
    /// </summary>
    public class ToggleGroup : MonoBehaviour
    {
    }
}
