/*
 * Shows and hides a panel by scaling it between zero and full size while fading a separate
 * background CanvasGroup at the same time. Start puts everything in the hidden, non-interactive
 * state. ShowPanel and HidePanel go through the inherited SetPanelExpanded, and AnimatePanel
 * overrides the base animation hook with the scale and fade tweens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractExpandablePanelWithBackground : AbstractExpandablePanel
{
    [SerializeField]
    protected CanvasGroup canvasGroup;

    [SerializeField]
    protected CanvasGroup background;

    [SerializeField]
    protected Transform panel;

    protected override GameObject ActivatableObject => panel.gameObject;

    protected virtual void Start()
    {
        forceHide();
    }

    /// <summary>
    /// A zero-duration fade and zero scale give the hidden look without animating, and both groups
    /// stop blocking raycasts so the hidden UI cannot take clicks.
    /// </summary>
    protected virtual void forceHide()
    {
        panel.localScale = Vector3.zero;
        background.DOFade(0, 0);
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        background.blocksRaycasts = false;
        background.interactable = false;
    }

    public virtual void ShowPanel()
    {
        SetPanelExpanded(true);
    }

    public virtual void HidePanel()
    {
        SetPanelExpanded(false);
    }

    protected override void AnimatePanel(bool expand, Ease ease, float duration, System.Action callback)
    {
        if (expand)
        {
            SetGameObjectActive(true);
        }

        // The same 0 or 1 drives both the background alpha and the uniform scale of the panel.
        int targetOpacity = expand ? 1 : 0;
        // Killing running tweens first lets a reversal mid-animation start from the current value
        // instead of racing the old tween.
        background.DOKill();
        background.DOFade(targetOpacity, duration).SetEase(ease).SetUpdate(ignoreTimeScale);

        panel.DOKill();
        panel.DOScale(targetOpacity, duration).SetEase(ease).SetUpdate(ignoreTimeScale).OnComplete(() =>
        {
            if (!expand)
            {
                SetGameObjectActive(false);
            }

            callback?.Invoke();
        });
        
        // Interaction flags switch at once rather than on completion, so a collapsing panel stops
        // taking input as soon as it starts shrinking.
        canvasGroup.blocksRaycasts = expand;
        canvasGroup.interactable = expand;
        background.blocksRaycasts = expand;
        background.interactable = expand;
        
        OpenStateEvent(expand);
    }
}
