// Stand-in for TMPro.TMP_Dropdown: holds its options and chosen index, shows the chosen option's text in its caption,
// and raises onValueChanged when the index changes. Opened (a click or submit) it shows its list under it, "Dropdown
// List", one item for each option ("Item 0: text", a toggle, on for the chosen one, which is selected); the UI's vertical
// moves go through the items, submit (or a click) on one picks it and closes the list, cancel closes it. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;
            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
        }

        [Serializable]
        public class OptionDataList
        {
            [SerializeField] List<OptionData> m_Options = new List<OptionData>();
            public List<OptionData> options { get => m_Options; set => m_Options = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] RectTransform m_Template;
        [SerializeField] TMP_Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] Graphic m_Placeholder;
        [SerializeField] TMP_Text m_ItemText;
        [SerializeField] Image m_ItemImage;
        [SerializeField] int m_Value;
        [SerializeField] OptionDataList m_Options = new OptionDataList();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        GameObject list;

        public RectTransform template { get => m_Template; set => m_Template = value; }
        public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get => m_CaptionImage; set { m_CaptionImage = value; RefreshShownValue(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; RefreshShownValue(); } }
        public TMP_Text itemText { get => m_ItemText; set => m_ItemText = value; }
        public Image itemImage { get => m_ItemImage; set => m_ItemImage = value; }
        public List<OptionData> options { get => m_Options.options; set { m_Options.options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float alphaFadeSpeed { get; set; } = 0.15f;
        public bool IsExpanded => list != null;

        public int value { get => m_Value; set => SetValue(value, true); }
        public void SetValueWithoutNotify(int input) => SetValue(input, false);

        void SetValue(int input, bool sendCallback)
        {
            int v = Mathf.Clamp(input, m_Placeholder != null ? -1 : 0, options.Count - 1);
            if (v == m_Value && options.Count > 0) return;
            m_Value = v;
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            var data = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data?.text ?? "";
            if (m_CaptionImage != null) { m_CaptionImage.sprite = data?.image; m_CaptionImage.enabled = m_CaptionImage.sprite != null; }
            if (m_Placeholder != null) m_Placeholder.enabled = options.Count == 0 || m_Value == -1;
        }

        public void AddOptions(List<OptionData> options) { this.options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { foreach (var o in options) this.options.Add(new OptionData(o)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { foreach (var o in options) this.options.Add(new OptionData(o)); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = m_Placeholder != null ? -1 : 0; RefreshShownValue(); }

        /// <summary>Opens the list: one item for each option, its navigation up and down the list, the chosen one selected.</summary>
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || list != null) return;
            list = new GameObject("Dropdown List", typeof(RectTransform));
            list.transform.SetParent(transform, false);
            var items = new List<Toggle>();
            for (int i = 0; i < options.Count; i++)
            {
                var item = new GameObject($"Item {i}: {options[i].text}", typeof(RectTransform), typeof(DropdownItem)).AddComponent<Toggle>();
                item.transform.SetParent(list.transform, false);
                item.SetIsOnWithoutNotify(i == m_Value);
                int index = i;
                item.onValueChanged.AddListener(_ => Choose(index));
                items.Add(item);
            }
            for (int i = 0; i < items.Count; i++)
                items[i].navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = i > 0 ? items[i - 1] : null, selectOnDown = i + 1 < items.Count ? items[i + 1] : null };
            if (m_Value >= 0 && m_Value < items.Count) items[m_Value].Select();
        }

        /// <summary>Closes the list and selects the dropdown again.</summary>
        public void Hide()
        {
            if (list == null) return;
            Destroy(list);
            list = null;
            if (IsActive()) Select();
        }

        /// <summary>Picks an option from the open list as the player would, then closes the list.</summary>
        public void Choose(int index) { value = index; Hide(); }

        /// <summary>An item of the open list: cancel on it closes the list.</summary>
        class DropdownItem : MonoBehaviour, ICancelHandler
        {
            public void OnCancel(BaseEventData eventData) => GetComponentInParent<TMP_Dropdown>()?.Hide();
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();
        public virtual void OnCancel(BaseEventData eventData) => Hide();
    }
}
