/*
 * A bubble that scales in and out, wobbles by rotation while open, and can follow another
 * transform's position. Awake starts it at zero scale. OpenBubble scales it up and starts the
 * wobble when a rotation container is set. A non-negative duration also schedules CloseBubble
 * after that duration plus showDuration. CloseBubble cancels any pending auto-close, eases the
 * rotation back to zero, scales down and invokes the optional callback. Subclasses may override
 * CloseBubble and Update.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BasicBubble : MonoBehaviour
{
    [SerializeField] protected RectTransform scaleContainer;
    [SerializeField] protected RectTransform rotationContainer;

    [SerializeField] protected float showDuration;
    [SerializeField] protected float hideDuration;
    [SerializeField] protected float rotationDuration;
    [SerializeField] protected float rotationStrength;

    [SerializeField] protected Ease showEase;
    [SerializeField] protected Ease hideEase;
    [SerializeField] protected Ease rotationEase;

    protected Vector3 targetRotation = Vector3.zero;
    protected Vector3 startRotation = Vector3.zero;

    protected bool isDisplaying = false;

    public Transform transToCopy { get; set; }

    void Awake()
    {
        scaleContainer.localScale = Vector3.zero;
    }

    protected IEnumerator AutoCloseRoutine(float duration)
    {
        yield return new WaitForSeconds(duration);
        CloseBubble();
    }

    protected void SetRotating()
    {
        // Killing existing tweens keeps repeated opens from stacking rotation tweens.
        rotationContainer.DOKill();

        startRotation.z = -rotationStrength;
        targetRotation.z = rotationStrength;

        System.Action startTween = () =>
        {
            rotationContainer.DORotate(targetRotation, rotationDuration).SetEase(rotationEase).SetLoops(-1, LoopType.Yoyo);
        };

        // The container first rotates to -strength in half the duration, then loops between
        // -strength and +strength. With strength 10 it swings from -10 to 10 degrees.
        rotationContainer.DORotate(startRotation, rotationDuration / 2f).SetEase(rotationEase).OnComplete(() => startTween());
    }

    protected void ResetRotation()
    {
        if (rotationContainer != null)
        {
            rotationContainer.DOKill();
            rotationContainer.DORotate(Vector3.zero, rotationDuration / 2f).SetEase(rotationEase);
        }
    }

    public void OpenBubble(float duration = -1f)
    {
        isDisplaying = true;
        scaleContainer.DOKill();
        scaleContainer.DOScale(Vector3.one, showDuration).SetEase(showEase);

        if (rotationContainer != null)
        {
            SetRotating();
        }

        // The default -1 keeps the bubble open until CloseBubble is called. A duration of 0 closes
        // it right after the show tween.
        if (duration >= 0)
        {
            // Stopping coroutines cancels an earlier auto-close, so only the latest duration
            // applies.
            StopAllCoroutines();
            StartCoroutine(AutoCloseRoutine(duration + showDuration));
        }
    }

    public virtual void CloseBubble(TweenCallback finishCallback = null)
    {
        StopAllCoroutines();
        isDisplaying = false;
        ResetRotation();

        scaleContainer.DOKill();
        scaleContainer.DOScale(Vector3.zero, hideDuration).SetEase(hideEase).OnComplete(finishCallback);
    }

    protected virtual void Update()
    {
        if (transToCopy != null)
        {
            // Only the position is copied each frame; rotation and scale are left alone.
            transform.position = transToCopy.position;
        }
    }
}
