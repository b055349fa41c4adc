using UnityEngine;

public class RandomStartAnimation : MonoBehaviour
{
    private void Start()
    {
        var animator = GetComponent<Animator>();
        animator.playbackTime = Random.Range(0f, animator.GetCurrentAnimatorClipInfo(0).Length);
    }
}
