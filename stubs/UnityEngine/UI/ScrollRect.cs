// Stand-in for UnityEngine.UI.ScrollRect: holds its scroll position (normalized, 0..1 each axis), keeps its scrollbars
// in step and raises onValueChanged when the position changes; content is not moved (layout is inert).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 position = new Vector2(0f, 1f);

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public float verticalScrollbarSpacing { get; set; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public Scrollbar horizontalScrollbar
        {
            get => m_HorizontalScrollbar;
            set { m_HorizontalScrollbar?.onValueChanged.RemoveListener(SetHorizontal); m_HorizontalScrollbar = value; if (IsActive()) m_HorizontalScrollbar?.onValueChanged.AddListener(SetHorizontal); }
        }
        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar;
            set { m_VerticalScrollbar?.onValueChanged.RemoveListener(SetVertical); m_VerticalScrollbar = value; if (IsActive()) m_VerticalScrollbar?.onValueChanged.AddListener(SetVertical); }
        }

        public Vector2 normalizedPosition { get => position; set => SetPosition(value); }
        public float horizontalNormalizedPosition { get => position.x; set => SetPosition(new Vector2(value, position.y)); }
        public float verticalNormalizedPosition { get => position.y; set => SetPosition(new Vector2(position.x, value)); }

        void SetHorizontal(float value) => horizontalNormalizedPosition = value;
        void SetVertical(float value) => verticalNormalizedPosition = value;

        void SetPosition(Vector2 p)
        {
            if (movementType == MovementType.Clamped) p = new Vector2(Mathf.Clamp01(p.x), Mathf.Clamp01(p.y));
            if (p == position) return;
            // Only stores the value; Unity moves the content to match and raises onValueChanged
            // from LateUpdate, while this stub raises it at once when the value changes.
            position = p;
            m_HorizontalScrollbar?.SetValueWithoutNotify(p.x);
            m_VerticalScrollbar?.SetValueWithoutNotify(p.y);
            m_OnValueChanged.Invoke(p);
        }

        protected override void OnEnable()
        {
            m_HorizontalScrollbar?.onValueChanged.AddListener(SetHorizontal);
            m_VerticalScrollbar?.onValueChanged.AddListener(SetVertical);
        }

        protected override void OnDisable()
        {
            m_HorizontalScrollbar?.onValueChanged.RemoveListener(SetHorizontal);
            m_VerticalScrollbar?.onValueChanged.RemoveListener(SetVertical);
            velocity = Vector2.zero;
        }

        public virtual void StopMovement() => velocity = Vector2.zero;
        /// <summary>
        /// Empty; Unity refreshes the content bounds and the scrollbars at the PostLayout step.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => velocity = Vector2.zero;
        /// <summary>
        /// The drag and scroll handlers do nothing here; in Unity they move the content, so pointer
        /// input does not scroll this stub.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData eventData) { }
    }
}
