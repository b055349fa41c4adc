/*
 * Pulses an object's scale in an endless yoyo loop while it is enabled, and its colour too if it
 * has an Image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HighlightButtonAnimation : MonoBehaviour
{
    private Vector3 initialScale;
    private Color initialColor;
    [SerializeField] private float scaleFactor = 1.1f;
    [SerializeField] private Color endColor;
    [SerializeField] private float duration = 1;

    void Awake()
    {
        // Captured once in Awake, so every enable restarts from the original scale and colour.
        initialScale = transform.localScale;
        Image img = GetComponent<Image>();
        if (img)
            initialColor = img.color;
    }

    void OnEnable()
    {
        // Killing running tweens and resetting first keeps repeated enables from stacking loops or
        // starting from a mid-pulse value.
        transform.DOKill();
        transform.localScale = initialScale;

        // A loop count of -1 repeats forever. With scaleFactor 1.1, the scale swings between 1 and
        // 1.1 times the original.
        transform.DOScale(initialScale * scaleFactor, duration).SetLoops(-1, LoopType.Yoyo);
        Image image = GetComponent<Image>();
        if (image)
        {
            image.DOKill();
            image.color = initialColor;
            image.DOBlendableColor(endColor, duration).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
