/*
 * Inventory panel variant that shows and hides by fading a CanvasGroup instead of resizing. Awake
 * fetches the GUI state manager singleton and starts the group non-interactive. Subclasses supply
 * the cancel handling.
 */
using DG.Tweening;
using UnityEngine;

public abstract class AbstractFadingInventoryPanel : AbstractInventoryPanel
{
    protected const string cancelButtonString = "UICancel";
    [Header("Panel Transition")][SerializeField] protected CanvasGroup canvasGroup;
    
    protected GUIStateManager guiStateManager;
    
    public abstract void HandleCancelButton();
    
    protected override void Awake()
    {
        base.Awake();
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
    
    
    protected override void AnimatePanel(bool expand, Ease ease, float duration, System.Action callback)
    {
        if (expand)
        {
            SetGameObjectActive(true);
        }

        int opacity = expand ? 1 : 0;
        // Input stays off for the whole fade in either direction. The completion callback turns it
        // back on only when expanding, so half-visible items cannot be clicked.
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.DOKill();
        canvasGroup.DOFade(opacity, duration).SetEase(ease).OnComplete(() =>
        {
            canvasGroup.interactable = expand;
            canvasGroup.blocksRaycasts = expand;
            
            if (!expand)
            {
                SetGameObjectActive(false);
            }

            callback?.Invoke();
        }).SetUpdate(ignoreTimeScale);;
        
        OpenStateEvent(expand);
    }
}
