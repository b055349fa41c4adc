/*
 * A divider in the rating screen: Hide makes it invisible at once, and PlayAnimation fades it in
 * after a delay. Both tweens go into the shared tweens list.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RatingDivider : AbstractRatingRepresentation
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private float tweenDuration;
    
    [SerializeField]
    private Ease alphaEase;

    public override void Hide()
    {
        canvasGroup.alpha = 0f;
    }

    public override void PlayAnimation(float delay)
    {
        TweenCallback displayCallback = () =>
        {
            // Kills any fade still running on the group so two fades never compete.
            canvasGroup.DOKill();
            
            tweens.Add(canvasGroup.DOFade(1f, tweenDuration).SetEase(alphaEase));
        };

        tweens.Add(DOVirtual.DelayedCall(delay, displayCallback));
    }
}
