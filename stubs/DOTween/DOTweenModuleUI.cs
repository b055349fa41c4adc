// Stand-in for DOTween's UI module (DG.Tweening.DOTweenModuleUI): shortcuts on RectTransform and the UI components.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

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
    }
}
