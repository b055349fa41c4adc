/*
 * Sets the animator's "open" bool to true while this object is enabled and to false when it is
 * disabled.
 */
using UnityEngine;

public class RateMePopupAnimation : MonoBehaviour
{
    [SerializeField] private Animator animator;
    private readonly int animOpenId = Animator.StringToHash("open");

    private void OnEnable()
    {
        animator.SetBool(animOpenId, true);
    }

    private void OnDisable()
    {
        animator.SetBool(animOpenId, false);
    }
}
