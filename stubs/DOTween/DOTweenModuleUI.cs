// Stand-in for DOTween's UI module (DG.Tweening.DOTweenModuleUI): shortcuts on RectTransform and the UI components.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        // ---- RectTransform ----
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Tw.V2(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, AxisConstraint.None, snapping);
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Tw.V2(target, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration, AxisConstraint.None, snapping);
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOPivot(this RectTransform target, Vector2 endValue, float duration)
            => Tw.V2(target, () => target.pivot, x => target.pivot = x, endValue, duration);

        // ---- Image, Text ----
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
            => Tw.Col(target, () => target.color, x => target.color = x, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
            => Tw.Alpha(target, () => target.color, x => target.color = x, endValue, duration);
        public static Tweener DOBlendableColor(this Image target, Color endValue, float duration)
            => Tw.BlendableColor(target, () => target.color, x => target.color = x, endValue, duration);
        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
            => Tw.F(target, () => target.fillAmount, x => target.fillAmount = x, System.Math.Clamp(endValue, 0f, 1f), duration);

        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
            => Tw.Text(target, () => target.text, x => target.text = x, endValue, duration, richTextEnabled, scrambleMode, scrambleChars);

        // ---- CanvasGroup ----
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
            => Tw.F(target, () => target.alpha, x => target.alpha = x, endValue, duration);

        // ---- ScrollRect ----
        public static Tweener DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration, bool snapping = false)
            => Tw.V2(target, () => target.normalizedPosition, x => target.normalizedPosition = x, endValue, duration, AxisConstraint.None, snapping);
        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
            => Tw.F(target, () => target.horizontalNormalizedPosition, x => target.horizontalNormalizedPosition = x, endValue, duration, snapping);
        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
            => Tw.F(target, () => target.verticalNormalizedPosition, x => target.verticalNormalizedPosition = x, endValue, duration, snapping);
    }
}
