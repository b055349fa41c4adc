/*
 * Plays an attack by setting an Animator trigger, with an optional sound. If a reset delay is set,
 * it also clears the trigger after that delay. This stops an unused trigger from firing a later
 * transition.
 */
using DG.Tweening;
using UnityEngine;

public class AnimatorBasedAttackAnimation : MonoBehaviour, IAttackAnimation
{
    private Animator animator;

    private int cachedAnimatorTriggerId;

    [SerializeField]
    private string triggerName = default;

    [SerializeField]
    private float resetDelay = -1f;

    [SerializeField]
    private VariableSound attackSound;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        cachedAnimatorTriggerId = Animator.StringToHash(triggerName);
    }

    public void Play()
    {
        animator.SetTrigger(cachedAnimatorTriggerId);

        if (attackSound != null)
        {
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(attackSound);
        }

        // A value of exactly -1 means the trigger is never reset. Any other value, including 0,
        // schedules a reset.
        if (resetDelay != -1f)
        {
            DOVirtual.DelayedCall(resetDelay, () => animator.ResetTrigger(cachedAnimatorTriggerId), false);
        }
    }
}
