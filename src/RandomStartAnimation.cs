/*
 * Starts the object's current animation at a random point in its cycle.
 */
using UnityEngine;

public class RandomStartAnimation : MonoBehaviour
{
    private void Start()
    {
        var animator = GetComponent<Animator>();
        // Layer 0 restarts at a random normalized time; 0.5 means halfway through.
        animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, Random.Range(0f, 1f));
    }
}
