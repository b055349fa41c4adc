/*
 * Moves and fades a pointer onto whichever transform was pointed at last, keeping every pointed-at
 * transform in a list. When the last one is released, it hides after a delay. All tweens use
 * SetUpdate(true), so they ignore Time.timeScale and keep running while the game is paused.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MissionPointer : MonoBehaviour
{
    [SerializeField] private float easeDuration;
    [SerializeField] private Ease ease;
    [SerializeField] private float fadeEaseDuration;
    [SerializeField] private Ease fadeEase;

    [SerializeField] private Transform hiddenPosition;
    [SerializeField] private CanvasGroup canvasGroup;

    [SerializeField] private float deselectHideDelay = 0.5f;

    private List<Transform> selectedTransforms = new List<Transform>();
    private Tween deselectTween;

    public void Hide(){
        selectedTransforms.Clear();
        deselectTween?.Kill();
        SetAlpha(0f);
        SetPosition(hiddenPosition);
    }
    /// <summary>
    /// Duplicates are kept, so each PointAt needs its own StopPointingAt, because List.Remove drops
    /// only one occurrence.
    /// </summary>
    public void PointAt(Transform tran){
        deselectTween?.Kill();
        SetAlpha(1f);
        SetPosition(tran);

        selectedTransforms.Add(tran);
    }

    /// <summary>
    /// Kills any pending hide so that the delay starts over; a null transform only checks the list
    /// count again.
    /// </summary>
    public void StopPointingAt(Transform tran){
        deselectTween?.Kill();
        if(tran != null){
            selectedTransforms.Remove(tran);
        }

        if(selectedTransforms.Count == 0){
            // Hides after deselectHideDelay (0.5 s by default) unless a PointAt call kills this
            // tween first.
            deselectTween = DOVirtual.DelayedCall(deselectHideDelay, () => Hide()).SetUpdate(true);
        }
    }

    private void SetPosition(Transform tran){
        transform.DOKill();
        transform.DOMove(tran.position, easeDuration).SetEase(ease).SetUpdate(true);
    }
    private void SetAlpha(float alpha){
        canvasGroup.DOKill();
        canvasGroup.DOFade(alpha, fadeEaseDuration).SetEase(fadeEase).SetUpdate(true);
    }
}
