/*
 * Rating display that slides a RectTransform from a hidden anchor position to a shown one while
 * fading its CanvasGroup in. Hide snaps straight to the hidden state, and PlayAnimation starts
 * both tweens after a delay.
 */
using DG.Tweening;
using UnityEngine;

public abstract class AbstractSlidingRatingRepresentation : AbstractRatingRepresentation
{
    [SerializeField] protected RectTransform translatingTransform;
    [SerializeField] protected RectTransform hiddenTarget;
    [SerializeField] protected RectTransform shownTarget;
    [SerializeField] protected CanvasGroup canvasGroup; 
    [SerializeField] protected float tweenDuration;
    [SerializeField] protected Ease positionEase;
    [SerializeField] protected Ease alphaEase;

    public float TweenDuration => tweenDuration;
    public Ease AlphaEase => alphaEase;

    public override void Hide()
    {
        canvasGroup.alpha = 0;
        translatingTransform.anchoredPosition = hiddenTarget.anchoredPosition;
    }

    public override void PlayAnimation(float delay)
    {
        TweenCallback action = new TweenCallback(() =>
        {
            // Killing existing tweens when the delay ends lets repeated calls restart cleanly. The
            // delayed call and both tweens go into tweens so OnDestroy can kill them.
            canvasGroup.DOKill();
            translatingTransform.DOKill();
            tweens.Add(canvasGroup.DOFade(1, tweenDuration).SetEase(alphaEase));
            tweens.Add(translatingTransform.DOAnchorPos(shownTarget.anchoredPosition, tweenDuration)
                .SetEase(positionEase));
        });
        tweens.Add(DOVirtual.DelayedCall(delay, action));
    }
}
