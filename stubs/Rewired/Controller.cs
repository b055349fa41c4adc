// Stand-in for Rewired.Controller, its kinds (Keyboard, Mouse, Joystick) and Rewired.ControllerType.
namespace Rewired
{
    public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2, Custom = 20 }

    public abstract class Controller
    {
        internal Controller(ControllerType type, int id, string name) { this.type = type; this.id = id; this.name = name; }

        public ControllerType type { get; }
        public int id { get; }
        public string name { get; }

        public override string ToString() => name;
    }

    public sealed class Keyboard : Controller { internal Keyboard() : base(ControllerType.Keyboard, 0, "Keyboard") { } }

    public sealed class Mouse : Controller { internal Mouse() : base(ControllerType.Mouse, 0, "Mouse") { } }

    /// <summary>
    /// Named from its id here, whereas Rewired names a joystick after its device.
    /// </summary>
    public sealed class Joystick : Controller { internal Joystick(int id) : base(ControllerType.Joystick, id, "Joystick " + id) { } }
}
