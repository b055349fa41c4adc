/*
 * Pooled fire hazard that deals damage through its base class while active. On each enable it
 * grows from zero, burns for burnDuration, shrinks and returns itself to the pool; timings and
 * eases come from a PanelTweenSetting.
 */
using DG.Tweening;
using ZENRIVAN.OptimizationTools;
using UnityEngine;

public class FireTrail : ApplyDamageWhileActive
{
    [SerializeField] private float burnDuration = 5f;
    [SerializeField] private PanelTweenSetting tweenSetting;
    [SerializeField] private Transform scaleContainer;

    private GameObjectPool pool;

    protected override void OnEnable()
    {
        base.OnEnable();
        pool = GameObjectSingleton<DDPoolFactory>.Instance.Pool;
        StartBurning();
    }

    public void StartBurning()
    {
        // Scale is reset because a pooled instance can come back at the scale it ended with.
        scaleContainer.localScale = Vector3.zero;
        
        // The callbacks chain: grow completes, wait burnDuration, shrink, return to pool, about
        // ExpandingDuration + burnDuration + ShrinkingDuration in total.
        TweenCallback hide = () =>
        {
            scaleContainer.DOScale(0, tweenSetting.ShrinkingDuration)
                .SetEase(tweenSetting.ShrinkingEase)
                .OnComplete(ReturnToPool)
                .SetUpdate(false);
        };

        TweenCallback hideDelayed = () =>
        {
            DOVirtual.DelayedCall(burnDuration, hide)
                .SetUpdate(false);
        };
        
        // SetUpdate(false) makes all three tweens follow scaled time.
        scaleContainer.DOScale(1, tweenSetting.ExpandingDuration)
            .SetEase(tweenSetting.ExpandingEase)
            .OnComplete(hideDelayed)
            .SetUpdate(false);
    }

    private void ReturnToPool()
    {
        pool.ReturnInstance(transform);
    }
}
