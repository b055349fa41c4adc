// Stand-in for TMPro.TMP_InputField: holds its text (within the character limit), mirrors it into its text component,
// raises onValueChanged on change, onSelect/onDeselect, and onEndEdit (and onSubmit) when editing ends.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Text changes go through SetText, which trims to characterLimit, updates the label (asterisks
    /// for passwords) and fires onValueChanged. Focus is a flag set by ActivateInputField and
    /// cleared by DeactivateInputField, which raises onEndEdit, so submit on a focused field raises
    /// onEndEdit before onSubmit.
    /// </summary>
    public class TMP_InputField : Selectable, ISubmitHandler, IPointerClickHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Digit, Integer, Decimal, Alphanumeric, Name, Regex, EmailAddress, CustomValidator }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }
        [Serializable] public class TextSelectionEvent : UnityEvent<string, int, int> { }
        [Serializable] public class TouchScreenKeyboardEvent : UnityEvent<int> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        [SerializeField] TMP_Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        bool focused;

        public TMP_Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get => m_Placeholder; set => m_Placeholder = value; }
        /// <summary>
        /// Setting contentType here changes only this value; in TextMeshPro it also sets inputType,
        /// lineType and characterValidation to match.
        /// </summary>
        public ContentType contentType { get; set; }
        public InputType inputType { get; set; }
        public LineType lineType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public bool readOnly { get; set; }
        public bool richText { get; set; } = true;
        public bool multiLine => lineType != LineType.SingleLine;
        public char asteriskChar { get; set; } = '*';
        public int caretPosition { get; set; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public int stringPosition { get => caretPosition; set => caretPosition = value; }
        public float caretBlinkRate { get; set; } = 0.85f;
        public int caretWidth { get; set; } = 1;
        public Color caretColor { get; set; } = Color.white;
        public Color selectionColor { get; set; } = new Color(0.66f, 0.8f, 1f, 0.75f);
        public bool resetOnDeActivation { get; set; } = true;
        /// <summary>
        /// These editing options are only stored here: this stub has no escape handling and no
        /// select-all on focus, both of which the real field performs.
        /// </summary>
        public bool restoreOriginalTextOnEscape { get; set; } = true;
        public bool onFocusSelectAll { get; set; } = true;
        public bool shouldHideMobileInput { get; set; }
        public float pointSize { get => m_TextComponent != null ? m_TextComponent.fontSize : 0; set { if (m_TextComponent != null) m_TextComponent.fontSize = value; } }
        public TMP_FontAsset fontAsset { get => m_TextComponent?.font; set { if (m_TextComponent != null) m_TextComponent.font = value; } }
        public bool isFocused => focused;
        public OnValidateInput onValidateInput { get; set; }

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();
        public TextSelectionEvent onTextSelection { get; set; } = new TextSelectionEvent();
        public TextSelectionEvent onEndTextSelection { get; set; } = new TextSelectionEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public TouchScreenKeyboardEvent onTouchScreenKeyboardStatusChanged { get; set; } = new TouchScreenKeyboardEvent();

        public int characterLimit
        {
            get => m_CharacterLimit;
            set { m_CharacterLimit = Math.Max(0, value); SetText(m_Text, true); }
        }

        public string text { get => m_Text; set => SetText(value, true); }
        public void SetTextWithoutNotify(string input) => SetText(input, false);

        protected virtual void SetText(string value, bool sendCallback)
        {
            value ??= "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (value == m_Text) { UpdateLabel(); return; }
            m_Text = value;
            caretPosition = Math.Min(caretPosition, m_Text.Length);
            UpdateLabel();
            if (sendCallback) onValueChanged.Invoke(m_Text);
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = contentType == ContentType.Password || inputType == InputType.Password ? new string(asteriskChar, m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        /// <summary>Types characters at the end of the text as the player would (validation and limit applied).</summary>
        public void Append(string input)
        {
            if (readOnly || input == null) return;
            var s = m_Text;
            foreach (var c in input)
            {
                char ch = onValidateInput != null ? onValidateInput(s, s.Length, c) : Validate(s, c);
                if (ch != '\0') s += ch;
            }
            SetText(s, true);
            caretPosition = m_Text.Length;
        }

        char Validate(string s, char c)
        {
            switch (characterValidation)
            {
                case CharacterValidation.Digit: return char.IsDigit(c) ? c : '\0';
                case CharacterValidation.Integer: return char.IsDigit(c) || (c == '-' && s.Length == 0) ? c : '\0';
                case CharacterValidation.Decimal: return char.IsDigit(c) || (c == '-' && s.Length == 0) || ((c == '.' || c == ',') && !s.Contains(".") && !s.Contains(",")) ? c : '\0';
                case CharacterValidation.Alphanumeric: return char.IsLetterOrDigit(c) ? c : '\0';
                // Name, EmailAddress, Regex and CustomValidator accept any character here, unlike
                // TextMeshPro, which checks them.
                default: return c;
            }
        }

        public void ActivateInputField() { if (!IsActive() || !IsInteractable() || focused) return; focused = true; }
        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!focused) return;
            focused = false;
            onEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); onSelect.Invoke(m_Text); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); onDeselect.Invoke(m_Text); }
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!focused) { ActivateInputField(); return; }
            DeactivateInputField();
            onSubmit.Invoke(m_Text);
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
        public void MoveTextEnd(bool shift) => caretPosition = m_Text.Length;
        public void MoveTextStart(bool shift) => caretPosition = 0;
        public void ForceLabelUpdate() => UpdateLabel();

        protected override void OnDisable() { focused = false; base.OnDisable(); }
    }
}
