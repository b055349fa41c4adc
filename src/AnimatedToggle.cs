/*
 * Animates a toggle between a normal and an expanded look. It swaps the sprite and tweens the
 * width with the ease and duration from a shared tween setting. Start caches the components,
 * subscribes to value changes and applies the current state once, so the first look matches the
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimatedToggle : MonoBehaviour
{
    [SerializeField]
    private PanelTweenSetting tweenSetting;
    [SerializeField] float normalWidth;
    [SerializeField] float expandedWidth;

    [SerializeField] Sprite normalSprite;
    [SerializeField] Sprite expandedSprite;

    Image imageField;
    Toggle toggle;
    RectTransform rect;

    private void Start()
    {
        rect = GetComponent<RectTransform>();

        imageField = GetComponent<Image>();
        toggle = GetComponent<Toggle>();

        toggle.onValueChanged.AddListener((bool value) => OnToggleChanged(value));

        OnToggleChanged(toggle.isOn);
    }

    private void OnToggleChanged(bool on)
    {
        imageField.sprite = on ? expandedSprite : normalSprite;

        Vector2 newSize = rect.sizeDelta;
        newSize.x = on ? expandedWidth : normalWidth;

        Ease ease = on ? tweenSetting.ExpandingEase : tweenSetting.ShrinkingEase;
        float duration = on ? tweenSetting.ExpandingDuration : tweenSetting.ShrinkingDuration;

        // Only the width changes, since the height is taken from the current size delta. The
        // sprite swaps at once while the width tweens.
        rect.DOSizeDelta(newSize, duration).SetEase(ease);
    }
}
