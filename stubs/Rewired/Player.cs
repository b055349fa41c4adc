// Stand-in for Rewired.Player: a player's actions read as buttons and axes, and the player's controllers.
// The values come from Rewired.HostInput; an action's value is its axis, and it counts as a pressed
// button while the value is positive.
namespace Rewired
{
    public class Player
    {
        internal Player(int id, string name) { this.id = id; this.name = name; controllers = new ControllerHelper(); }

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        public bool GetButton(string actionName) => HostInput.State(actionName).Pressed;
        public bool GetButtonDown(string actionName) => HostInput.State(actionName).down;
        public bool GetButtonUp(string actionName) => HostInput.State(actionName).up;
        public float GetAxis(string actionName) => HostInput.State(actionName).value;
        public float GetAxisRaw(string actionName) => HostInput.State(actionName).value;
        public bool GetAnyButtonDown() => HostInput.AnyDown();

        public sealed class ControllerHelper
        {
            internal ControllerHelper() { }

            public Keyboard Keyboard => HostInput.keyboard;

            /// <summary>The controller that last gave input, or null while none has.</summary>
            public Controller GetLastActiveController() => HostInput.lastActive;
        }
    }
}
