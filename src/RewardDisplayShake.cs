/*
 * Plays a shake animation by setting the shake trigger on this object's animator.
 */
using UnityEngine;

public class RewardDisplayShake : MonoBehaviour
{
    readonly int shakeAnimatorId = Animator.StringToHash("shake");
    readonly int pulseAnimatorId = Animator.StringToHash("pulse");
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Shake()
    {
        animator.SetTrigger(shakeAnimatorId);
    }
}
