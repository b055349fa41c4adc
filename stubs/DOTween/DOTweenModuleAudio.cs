// Stand-in for DOTween's Audio module (DG.Tweening.DOTweenModuleAudio): shortcuts on AudioSource.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleAudio
    {
        public static TweenerCore<float, float, FloatOptions> DOPitch(this AudioSource target, float endValue, float duration)
            => Tw.F(target, () => target.pitch, x => target.pitch = x, endValue, duration);
    }
}
