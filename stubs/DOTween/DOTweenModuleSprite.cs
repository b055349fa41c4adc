// Stand-in for DOTween's Sprite module (DG.Tweening.DOTweenModuleSprite): shortcuts on SpriteRenderer.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Tw.Col(target, () => target.color, x => target.color = x, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
            => Tw.Alpha(target, () => target.color, x => target.color = x, endValue, duration);
        public static Tweener DOBlendableColor(this SpriteRenderer target, Color endValue, float duration)
            => Tw.BlendableColor(target, () => target.color, x => target.color = x, endValue, duration);
    }
}
