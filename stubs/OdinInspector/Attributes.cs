// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector) that the game's scripts use. They only steer the
// editor's inspector, so here they hold their arguments and do nothing else.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>The kind of message an inspector box shows.</summary>
    public enum InfoMessageType { None, Info, Warning, Error }

    /// <summary>Shows a method as a button in the inspector.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class ButtonAttribute : Attribute
    {
        public string Name;
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { Name = name; }
    }

    /// <summary>Shows the member only while the named condition holds (or equals the given value).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class ShowIfAttribute : Attribute
    {
        public string Condition;
        public object Value;
        public bool Animate;
        public ShowIfAttribute(string condition, bool animate = true) { Condition = condition; Animate = animate; }
        public ShowIfAttribute(string condition, object optionalValue, bool animate = true) { Condition = condition; Value = optionalValue; Animate = animate; }
    }

    /// <summary>Hides the member while the named condition holds (or equals the given value).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class HideIfAttribute : Attribute
    {
        public string Condition;
        public object Value;
        public bool Animate;
        public HideIfAttribute(string condition, bool animate = true) { Condition = condition; Animate = animate; }
        public HideIfAttribute(string condition, object optionalValue, bool animate = true) { Condition = condition; Value = optionalValue; Animate = animate; }
    }

    /// <summary>Shows the member greyed out in the inspector.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class ReadOnlyAttribute : Attribute { }

    /// <summary>Shows a preview of an object field (sprite, texture) in the inspector.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class PreviewFieldAttribute : Attribute { }

    /// <summary>Runs the named method on each inspector edit and shows the message when it returns false.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class ValidateInputAttribute : Attribute
    {
        public string Condition;
        public string DefaultMessage;
        public InfoMessageType MessageType;
        /// <summary>The same as MessageType, under the name that older Odin versions gave it.</summary>
        public InfoMessageType InfoMessageType { get => MessageType; set => MessageType = value; }

        public ValidateInputAttribute(string condition, string defaultMessage = null, InfoMessageType messageType = InfoMessageType.Error)
        {
            Condition = condition;
            DefaultMessage = defaultMessage;
            MessageType = messageType;
        }
    }
}
