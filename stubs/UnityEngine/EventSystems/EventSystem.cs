// Stand-in for UnityEngine.EventSystems.EventSystem, BaseInputModule, StandaloneInputModule, BaseRaycaster and
// ExecuteEvents: tracks the selected object, raycasts the UI under a screen point, turns the engine's mouse and
// buttons into UI events, and sends events to handlers.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;
        bool selectionGuard;
        BaseEventData dummyData;

        public static EventSystem current
        {
            get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
            // Any non-null system is moved to the front, even one that was never enabled, and null
            // is ignored; Unity logs an error for any system it has not registered.
            set { if (value == null) return; systems.Remove(value); systems.Insert(0, value); }
        }

        [SerializeField] GameObject m_FirstSelected;
        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public bool sendNavigationEvents { get; set; } = true;
        public int pixelDragThreshold { get; set; } = 10;
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
        public GameObject currentSelectedGameObject => selected;
        [Obsolete] public GameObject lastSelectedGameObject => null;
        public bool alreadySelecting => selectionGuard;
        /// <summary>
        /// Always true here; Unity reports false while the application lacks focus.
        /// </summary>
        public bool isFocused => true;

        protected override void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected override void OnDisable() { systems.Remove(this); }
        protected override void Start() { if (m_FirstSelected != null && selected == null) SetSelectedGameObject(m_FirstSelected); }

        /// <summary>Each frame the current event system lets its input module turn input into UI events.</summary>
        protected virtual void Update()
        {
            if (current != this) return;
            // Only Process is called, on the first fitting module; Unity also calls UpdateModule
            // on each module and ActivateModule or DeactivateModule when the chosen one changes.
            foreach (var m in GetComponents<BaseInputModule>())
                if (m.isActiveAndEnabled && m.IsModuleSupported() && m.ShouldActivateModule()) { m.Process(); break; }
        }

        BaseEventData BaseEventDataCache { get { dummyData ??= new BaseEventData(this); dummyData.Reset(); return dummyData; } }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, BaseEventDataCache);

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selectionGuard) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            selectionGuard = true;
            try
            {
                if (selected == this.selected) return;
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.selectHandler);
            }
            finally { selectionGuard = false; }
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        /// <summary>
        /// The id is ignored and any hit from a fresh raycast at the mouse counts; Unity asks the
        /// current module whether that pointer's last data entered an object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = BaseInputModule.PointerPosition() }, results);
            return results.Count > 0;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in BaseRaycaster.All())
                if (r.IsActive()) r.Raycast(eventData, raycastResults);
            // Unlike Unity's comparer, this one never compares event camera depth or sorting
            // layer.
            raycastResults.Sort((a, b) =>
            {
                if (a.module != b.module)
                {
                    int c = b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
                    if (c != 0) return c;
                    c = b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
                    if (c != 0) return c;
                }
                if (a.sortingOrder != b.sortingOrder) return b.sortingOrder.CompareTo(a.sortingOrder);
                if (a.depth != b.depth) return b.depth.CompareTo(a.depth);
                if (a.distance != b.distance) return a.distance.CompareTo(b.distance);
                return a.index.CompareTo(b.index);
            });
        }

        public void UpdateModules() { }
        public override string ToString() => "Selected: " + selected;
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        /// <summary>Where the pointer is: the engine's mouse position (fed by the host).</summary>
        internal static Vector2 PointerPosition() => Input.mousePosition;

        protected EventSystem eventSystem => GetComponent<EventSystem>();
        /// <summary>
        /// Falls back to a BaseInput made with new and attached to no object; Unity finds or adds a
        /// BaseInput component on the module's game object.
        /// </summary>
        public BaseInput input => inputOverride ?? (defaultInput ??= new BaseInput());
        BaseInput defaultInput;
        public BaseInput inputOverride { get; set; }
        public virtual void Process() { }
        public virtual bool IsModuleSupported() => true;
        public virtual bool ShouldActivateModule() => enabled && gameObject.activeInHierarchy;
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual void UpdateModule() { }
        public virtual bool IsPointerOverGameObject(int pointerId) => eventSystem != null && eventSystem.IsPointerOverGameObject(pointerId);
    }

    public class BaseInput : UIBehaviour
    {
        public virtual string compositionString => "";
        public virtual bool mousePresent => true;
        public virtual Vector2 mousePosition => BaseInputModule.PointerPosition();
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1, kMouseRightId = -2, kMouseMiddleId = -3, kFakeTouchesId = -4;
    }

    /// <summary>Turns the engine's mouse and its Submit/Cancel buttons and Horizontal/Vertical axes into UI events:
    /// pointer enter/exit, down/up/click on what the pointer is over, scroll, submit, cancel and move to the selection.</summary>
    public class StandaloneInputModule : PointerInputModule
    {
        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public string submitButton { get; set; } = "Submit";
        public string cancelButton { get; set; } = "Cancel";
        public float inputActionsPerSecond { get; set; } = 10f;
        public float repeatDelay { get; set; } = 0.5f;
        /// <summary>
        /// No ShouldActivateModule override reads this, so it has no effect.
        /// </summary>
        public bool forceModuleActive { get; set; }

        [System.NonSerialized] PointerEventData pointer;
        [System.NonSerialized] float nextMoveTime;
        [System.NonSerialized] Vector2 lastMove;

        public override void Process()
        {
            var es = eventSystem;
            if (es == null) return;
            if (es.currentSelectedGameObject != null)
            {
                var data = new BaseEventData(es);
                ExecuteEvents.Execute(es.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
                // Each of these is sent even after a handler calls Use, and input comes straight
                // from Input, bypassing inputOverride; Unity stops at the first used event.
                if (es.sendNavigationEvents)
                {
                    if (Input.GetButtonDown(submitButton)) ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.submitHandler);
                    if (Input.GetButtonDown(cancelButton)) ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.cancelHandler);
                    ProcessMove(es);
                }
            }
            ProcessMouse(es);
        }

        void ProcessMove(EventSystem es)
        {
            var move = new Vector2(Input.GetAxisRaw(horizontalAxis), Input.GetAxisRaw(verticalAxis));
            if (move == Vector2.zero) { lastMove = Vector2.zero; return; }
            bool fresh = move != lastMove;
            if (!fresh && Time.unscaledTime < nextMoveTime) return;
            nextMoveTime = Time.unscaledTime + (fresh ? repeatDelay : 1f / Mathf.Max(0.01f, inputActionsPerSecond));
            lastMove = move;
            var axis = new AxisEventData(es) { moveVector = move };
            // Any non-zero input picks a direction; Unity gives None below a magnitude of 0.6 and
            // then sends no move.
            axis.moveDir = Mathf.Abs(move.x) > Mathf.Abs(move.y) ? (move.x > 0 ? MoveDirection.Right : MoveDirection.Left) : (move.y > 0 ? MoveDirection.Up : MoveDirection.Down);
            ExecuteEvents.Execute(es.currentSelectedGameObject, axis, ExecuteEvents.moveHandler);
        }

        void ProcessMouse(EventSystem es)
        {
            pointer ??= new PointerEventData(es) { pointerId = kMouseLeftId };
            var pos = (Vector2)Input.mousePosition;
            pointer.delta = pos - pointer.position;
            pointer.position = pos;
            pointer.scrollDelta = Input.mouseScrollDelta;
            // Only the left button is handled; Unity also processes the right and middle buttons.
            pointer.button = PointerEventData.InputButton.Left;
            pointer.Reset();
            var hits = new List<RaycastResult>();
            es.RaycastAll(pointer, hits);
            var hit = hits.Count > 0 ? hits[0] : default;
            pointer.pointerCurrentRaycast = hit;
            var over = hit.gameObject;

            // Enter and exit: leave the old objects no longer under the pointer, enter the new ones.
            if (pointer.pointerEnter != over)
            {
                var keep = new HashSet<GameObject>();
                for (var t = over != null ? over.transform : null; t != null; t = t.parent) keep.Add(t.gameObject);
                foreach (var g in pointer.hovered.ToArray())
                    if (g == null || !keep.Contains(g)) { ExecuteEvents.Execute(g, pointer, ExecuteEvents.pointerExitHandler); pointer.hovered.Remove(g); }
                for (var t = over != null ? over.transform : null; t != null; t = t.parent)
                    if (!pointer.hovered.Contains(t.gameObject)) { pointer.hovered.Add(t.gameObject); ExecuteEvents.Execute(t.gameObject, pointer, ExecuteEvents.pointerEnterHandler); }
                pointer.pointerEnter = over;
            }

            if (Input.GetMouseButtonDown(0))
            {
                pointer.eligibleForClick = true;
                pointer.pressPosition = pos;
                pointer.pointerPressRaycast = hit;
                var pressed = ExecuteEvents.ExecuteHierarchy(over, pointer, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                // Unity deselects whenever the select handler under the pointer differs from the
                // selection, even if something took the press.
                if (pressed == null && es.currentSelectedGameObject != null && ExecuteEvents.GetEventHandler<ISelectHandler>(over) != es.currentSelectedGameObject)
                    es.SetSelectedGameObject(null, pointer);
                pointer.pointerPress = pressed;
                pointer.rawPointerPress = over;
                pointer.clickTime = Time.unscaledTime;
                pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
                if (pointer.pointerDrag != null) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.initializePotentialDrag);
            }
            else if (Input.GetMouseButton(0) && pointer.pointerDrag != null && pointer.delta != Vector2.zero)
            {
                if (!pointer.dragging) { ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.beginDragHandler); pointer.dragging = true; }
                ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler);
            }

            if (Input.GetMouseButtonUp(0))
            {
                ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (pointer.pointerPress != null && pointer.pointerPress == clickHandler && pointer.eligibleForClick)
                {
                    // The count only grows; Unity resets it to 1 unless the same object is pressed
                    // again within 0.3 seconds.
                    pointer.clickCount++;
                    ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerClickHandler);
                }
                if (pointer.dragging)
                {
                    ExecuteEvents.ExecuteHierarchy(over, pointer, ExecuteEvents.dropHandler);
                    ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.endDragHandler);
                }
                pointer.eligibleForClick = false;
                pointer.pointerPress = null;
                pointer.rawPointerPress = null;
                pointer.dragging = false;
                pointer.pointerDrag = null;
            }

            if (pointer.scrollDelta != Vector2.zero)
                ExecuteEvents.ExecuteHierarchy(ExecuteEvents.GetEventHandler<IScrollHandler>(over), pointer, ExecuteEvents.scrollHandler);
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        static readonly List<BaseRaycaster> raycasters = new List<BaseRaycaster>();
        internal static BaseRaycaster[] All() { raycasters.RemoveAll(r => r == null); return raycasters.ToArray(); }

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority => int.MinValue;
        public virtual int renderOrderPriority => int.MinValue;
        /// <summary>
        /// Always this raycaster; Unity returns the topmost BaseRaycaster among its parents.
        /// </summary>
        public BaseRaycaster rootRaycaster => this;

        protected override void OnEnable() { if (!raycasters.Contains(this)) raycasters.Add(this); }
        protected override void OnDisable() { raycasters.Remove(this); }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            if (!(data is T t)) throw new ArgumentException($"Invalid type: {data?.GetType()} passed to event expecting {typeof(T)}");
            return t;
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get; } = (h, d) => h.OnUpdateSelected(d);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);
        public static EventFunction<IMoveHandler> moveHandler { get; } = (h, d) => h.OnMove(ValidateEventData<AxisEventData>(d));
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);
        public static EventFunction<ICancelHandler> cancelHandler { get; } = (h, d) => h.OnCancel(d);

        static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            var result = new List<T>();
            if (target == null || !target.activeInHierarchy) return result;
            foreach (var c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) result.Add(h);
            return result;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }
}
