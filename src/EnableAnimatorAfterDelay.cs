/*
 * Enables the Animator on the same object after a random delay of up to maxDelay seconds,
 * optionally sets its culling mode, then removes itself.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class EnableAnimatorAfterDelay : MonoBehaviour
{
    [SerializeField]
    private float maxDelay = 1.5f;
    [SerializeField]
    private bool forceCullMode;
    [ShowIf("forceCullMode", true)]
    [SerializeField]
    private AnimatorCullingMode cullMode;

    private Tween tween;
    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();

        // A separate random delay per object staggers animators that would otherwise start in the
        // same frame.
        var randomDelay = Random.Range(0, maxDelay);
        // The false argument makes the delay follow scaled time, so it pauses along with the game.
        tween = DOVirtual.DelayedCall(randomDelay, () => { EnableAnimator(); }, false);
    }

    private void OnDestroy()
    {
        // Kills the pending call if the object is destroyed first, so the callback never runs on a
        // destroyed component.
        tween?.Kill();
    }

    private void EnableAnimator() {
        if (animator == null)
        {
            Destroy(this);
            return;
        }

        if (forceCullMode) {
            animator.cullingMode = cullMode;
        }

        animator.enabled = true;

        //we don't need this component anymore
        Destroy(this);
    }
}
