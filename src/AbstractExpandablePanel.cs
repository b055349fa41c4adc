/*
 * Base for panels that expand and collapse through an animation each subclass supplies.
 * SetPanelExpanded stores the new state and takes the ease and duration from the shared tween
 * setting. It plays the open or close sound only when the state really changes and the call is not
 * instant, then passes the work to AnimatePanel. Subclasses raise OnOpenStateChanged through
 * OpenStateEvent and can switch their GameObject on or off with SetGameObjectActive, where hiding
 * is delayed and a later call cancels any pending hide.
 */
using System;
using DG.Tweening;
using UnityEngine;

public abstract class AbstractExpandablePanel : MonoBehaviour
{
    [SerializeField] 
    private PanelTweenSetting tweenSetting;

    [SerializeField]
    protected bool ignoreTimeScale;
    
    [Header("Sound")]
    [SerializeField]
    private VariableSound openSound;
    
    [SerializeField]
    private VariableSound closeSound;

    private bool isExpanded;

    private Tween deactivationTween;

    public PanelTweenSetting TweenSetting => tweenSetting;

    public bool IsExpanded => isExpanded;

    public event Action<bool> OnOpenStateChanged;

    protected void OpenStateEvent(bool state)
    {
        OnOpenStateChanged?.Invoke(state);
    }

    protected abstract void AnimatePanel(bool expand, Ease ease, float duration, Action callback);

    public void SetPanelExpanded(bool expand, bool instant = false, Action callback = null)
    {
        // The old state is kept before it is overwritten so sounds play only on a real transition;
        // opening a panel that is already open stays silent.
        bool wasExpanded = isExpanded;
        isExpanded = expand;
        
        Ease ease = expand ? tweenSetting.ExpandingEase : tweenSetting.ShrinkingEase;
        float duration = expand ? tweenSetting.ExpandingDuration : tweenSetting.ShrinkingDuration;

        if (instant)
        {
            // An instant change zeroes the duration and skips both sounds.
            duration = 0;
        }
        else if (expand && !wasExpanded)
        {
            if (openSound != null)
            {
                GameObjectSingleton<SoundSpawner>.Instance.PlaySound(openSound);
            }
        }
        else if (!expand && wasExpanded && closeSound != null)
        {
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(closeSound);
        }
        
        AnimatePanel(expand, ease, duration, callback);
    }
    
    /// <summary>
    /// The this == null test uses Unity's overloaded equality, so a destroyed component yields null
    /// instead of its GameObject.
    /// </summary>
    protected virtual GameObject ActivatableObject => (this == null) ? null : gameObject;
    
    protected void SetGameObjectActive(bool visible)
    {
        if (ActivatableObject == null)
        {
            return;
        }
        // Killing the pending tween first means a show request right after a hide cancels the
        // delayed deactivation.
        deactivationTween?.Kill();
        if (visible)
        {
            ActivatableObject.SetActive(true);
            return;
        }
        // Hiding waits 0.1 seconds before the object is deactivated.
        deactivationTween = DOVirtual.DelayedCall(.1f, () =>
        {
            ActivatableObject.SetActive(false);
        });
    }

}
