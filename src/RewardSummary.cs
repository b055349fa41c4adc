/*
 * Controls the reward summary panel. Visibility is set through both the animator flag and the
 * CanvasGroup, and the end button appears only after FinishOpening. Opening waits 0.2 real-time
 * seconds, then shows the panel and scrolls the list to its start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RewardSummary : MonoBehaviour
{
    readonly int visibleAnimatorId = Animator.StringToHash("visible");
    Animator animator;

    [SerializeField] GameObject endButton;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        endButton.SetActive(false);
    }

    public void SetVisible(bool val)
    {
        animator = GetComponent<Animator>();
        animator.SetBool(visibleAnimatorId, val);

        var cg = GetComponent<CanvasGroup>();
        // The CanvasGroup hides the panel and blocks input at once, without waiting for the
        // animation.
        cg.alpha = val ? 1 : 0;
        cg.interactable = val;
        cg.blocksRaycasts = val;
    }

    public void FinishOpening()
    {
        endButton.SetActive(true);
    }

    public void CorrectScrollPositionAndOpen()
    {
        StartCoroutine(CorrectScrollPositionAndOpenAfterDelay());
    }

    IEnumerator CorrectScrollPositionAndOpenAfterDelay()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        SetVisible(true);
        GetComponentInChildren<ScrollRect>().horizontalNormalizedPosition = 0;
    }
}
