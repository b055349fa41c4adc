// Stand-in for Rewired's UI input module (Rewired.Integration.UnityUI.RewiredStandaloneInputModule), which the game's
// EventSystems hold: it moves the selection with the Rewired player's UI axes (a pad's stick or the keys), repeating while
// held, and sends submit and cancel to the selected object. The pointer's events come from the host's commands (the
// stand-in's layout is inert), so this module leaves the mouse alone.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : PointerInputModule
    {
        [SerializeField] string m_HorizontalAxis = "UIHorizontal";
        [SerializeField] string m_VerticalAxis = "UIVertical";
        [SerializeField] string m_SubmitButton = "UISubmit";
        [SerializeField] string m_CancelButton = "UICancel";
        [SerializeField] float m_InputActionsPerSecond = 10f;
        [SerializeField] float m_RepeatDelay = 0.5f;

        public string horizontalAxis { get => m_HorizontalAxis; set => m_HorizontalAxis = value; }
        public string verticalAxis { get => m_VerticalAxis; set => m_VerticalAxis = value; }
        public string submitButton { get => m_SubmitButton; set => m_SubmitButton = value; }
        public string cancelButton { get => m_CancelButton; set => m_CancelButton = value; }
        public float inputActionsPerSecond { get => m_InputActionsPerSecond; set => m_InputActionsPerSecond = value; }
        public float repeatDelay { get => m_RepeatDelay; set => m_RepeatDelay = value; }

        float nextMoveTime;
        Vector2 lastMove;

        public override void Process()
        {
            var es = eventSystem;
            var player = ReInput.players.GetPlayer(0);
            if (es == null || es.currentSelectedGameObject == null) { lastMove = Vector2.zero; return; }
            ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.updateSelectedHandler);
            if (!es.sendNavigationEvents) return;
            if (player.GetButtonDown(m_SubmitButton)) ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.submitHandler);
            if (player.GetButtonDown(m_CancelButton)) ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.cancelHandler);

            var move = new Vector2(Mathf.Round(player.GetAxisRaw(m_HorizontalAxis)), Mathf.Round(player.GetAxisRaw(m_VerticalAxis)));
            if (move == Vector2.zero) { lastMove = Vector2.zero; return; }
            bool fresh = move != lastMove;
            if (!fresh && Time.unscaledTime < nextMoveTime) return;
            nextMoveTime = Time.unscaledTime + (fresh ? m_RepeatDelay : 1f / Mathf.Max(0.01f, m_InputActionsPerSecond));
            lastMove = move;
            var axis = new AxisEventData(es) { moveVector = move };
            axis.moveDir = Mathf.Abs(move.x) > Mathf.Abs(move.y) ? (move.x > 0 ? MoveDirection.Right : MoveDirection.Left) : (move.y > 0 ? MoveDirection.Up : MoveDirection.Down);
            ExecuteEvents.Execute(es.currentSelectedGameObject, axis, ExecuteEvents.moveHandler);
        }
    }
}
