// Stand-in for DOTween Pro's TextMeshPro shortcuts (DG.Tweening.ShortcutExtensionsTMPText): shortcuts on TMP_Text.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this TMP_Text target, Color endValue, float duration)
            => Tw.Col(target, () => target.color, x => target.color = x, endValue, duration);
        public static TweenerCore<string, string, StringOptions> DOText(this TMP_Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
            => Tw.Text(target, () => target.text, x => target.text = x, endValue, duration, richTextEnabled, scrambleMode, scrambleChars);
    }
}
