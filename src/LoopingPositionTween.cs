/*
 * Moves the object from startPosition to endPosition in local space, waits tweendelay, snaps back
 * and repeats for as long as it is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class LoopingPositionTween : MonoBehaviour
{
    [SerializeField] private Transform startPosition;
    [SerializeField] private Transform endPosition;
    [SerializeField] private float tweendelay;
    [SerializeField] private float tweenDuration;
    [SerializeField] private Ease tweenEase;
   
    Tween movementTween;

    private void OnEnable()
    {
       DoAnimation();
    }

    private void OnDisable()
    {
        movementTween?.Kill();
        movementTween = null;
    }

    private void OnDestroy()
    {
        movementTween?.Kill();
    }

    void DoAnimation()
    {
        // Marker positions are read anew on every cycle.
        transform.localPosition = startPosition.localPosition;
        movementTween = transform.DOLocalMove(endPosition.localPosition, tweenDuration)
                .SetEase(tweenEase).OnComplete(() =>
                {
                    // movementTween is reassigned to the pending delay, so OnDisable kills
                    // whichever step is running and the loop stops.
                    movementTween = DOVirtual.DelayedCall(tweendelay, () =>
                    {
                        DoAnimation();
                    });
                });
    }
}
