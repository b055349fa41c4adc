/*
 * An info bubble that always collapses before it reopens. TryToExpand, SetTarget and Hide each
 * record what should happen after the collapse, then call Shrink. Shrink's completion callback,
 * CheckIfCachedPosition, then reopens the bubble where it is, moves it to the cached position and
 * reopens it, or leaves it hidden. The shrinking flag stops a second collapse from starting while
 * one is running, so a later call during a collapse only changes the flags read when that collapse
 * ends. Opening and closing are DOTween fade and scale tweens. Subclasses supply
 * ApplyCachedInformation and may override OnClose and IgnoreTimeScale.
 */
using System;
using DG.Tweening;
using UnityEngine;

public abstract class AbstractInfoBubble : AbstractExpandablePanel
{
    public event Action OnStartedOpening;
    private CanvasGroup canvasGroup;
    private bool shrinking;
    private Vector3 cachedPosition;
    private bool validCachedPosition;
    /// <summary>
    /// Set true by TryToExpand, so the bubble reopens at its current transform position instead of
    /// at cachedPosition.
    /// </summary>
    private bool ignoreCachedLocation;

    public virtual bool IgnoreTimeScale => true;

    protected virtual void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    protected virtual void Start()
    {
        SetPanelExpanded(false, true);
    }

    public void TryToExpand()
    {
        validCachedPosition = true;
        ignoreCachedLocation = true;
        Shrink();
    }

    public void SetTarget(Vector3 position)
    {
        cachedPosition = position;
        validCachedPosition = true;
        ignoreCachedLocation = false;
        Shrink();
    }

    public void Hide()
    {
        validCachedPosition = false;
        Shrink();
    }


    private void Shrink()
    {
        // While a collapse is running, this only leaves the updated flags for
        // CheckIfCachedPosition to read when it finishes.
        if (!shrinking)
        {
            OpenStateEvent(false);
            SetPanelExpanded(false, false, CheckIfCachedPosition);
            shrinking = true;
        }
    }

    private void CheckIfCachedPosition()
    {
        if (validCachedPosition)
        {
            if (ignoreCachedLocation)
            {
                Expand();
            }
            else
            {
                AttachToCachedTarget();
            }
            // Runs after Expand has started the opening tween, so subclasses fill in content while
            // the bubble grows.
            ApplyCachedInformation();
        }
        shrinking = false;
    }
    
    public abstract void ApplyCachedInformation();

    private void AttachToCachedTarget()
    {
        transform.position = cachedPosition;
        Expand();
    }

    private void Expand()
    {
        OnStartedOpening?.Invoke();
        SetPanelExpanded(true);
        OpenStateEvent(true);
    }

    protected override void AnimatePanel(bool expand, Ease ease, float duration, Action callback)
    {
        if (expand)
        {
            SetGameObjectActive(true);
        }

        // Killing the running tweens lets a reversal start from the current alpha and scale
        // instead of finishing the old animation first.
        canvasGroup.DOKill();
        transform.DOKill();

        var opacity = expand ? 1 : 0;
        // Closing shrinks the bubble to half size while it fades out, and opening returns it to
        // scale 1.
        var scale = expand ? Vector3.one : new Vector3(0.5f, 0.5f, 0.5f);

        if (canvasGroup != null)
        {
            canvasGroup.DOFade(opacity, duration).SetEase(ease).SetUpdate(IgnoreTimeScale);
        }

        // The scale tween's completion stands in for the whole animation, since the fade uses the
        // same duration. SetUpdate(true) runs both tweens on unscaled time, so they still play
        // while the game is paused.
        transform.DOScale(scale, duration).SetEase(ease).OnComplete(() =>
        {
            shrinking = false;
            if (!expand)
            {
                SetGameObjectActive(false);
            }
            callback?.Invoke();
        }).SetUpdate(IgnoreTimeScale);

        // OnClose fires as the closing animation starts, not when it ends.
        if (!expand)
        {
            OnClose();
        }
    }

    protected virtual void OnClose()
    {
    }
}
