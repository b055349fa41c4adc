/*
 * Scrolls a ScrollRect's content up and down automatically, pausing while the pointer is over it
 * or a drag is in progress. Each pass tweens the vertical normalized position to a target, then
 * after a pause flips the target between bottom and top. Most restarts kill the stored tween
 * first, so a new scroll or delay replaces the old one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AutoScrollView : MonoBehaviour
{
    private ScrollRect scrollRect;
    
    [SerializeField] private float scrollSpeed;
    [SerializeField] private Ease scrollEase;
    [SerializeField] private float initialDelayToScroll;
    [SerializeField] private float scrollDelayAfterDragging;
    [SerializeField] private float autoScrollEndDelay;
    
    private float completeScrollDuration;
    private Tween scrollingTween;
    private float targetScrollPosition;
    private bool pointerOver;
    private bool dragging;

    private void OnEnable()
    {
        Initialize();
        
        // The content size is read after a 0.1 second delay on scaled time rather than in OnEnable
        // itself.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            CalculateScrollSpeed();
            StartInitialScrolling();
        }).SetUpdate(false);
    }
    
    private void OnDisable()
    {
        StopScrolling();
    }

    private void Initialize()
    {
        scrollRect = GetComponent<ScrollRect>();
    }
    
    public void CalculateScrollSpeed()
    {
        // Duration is content height divided by speed, so 1200 units at 200 per second gives 6
        // seconds. Every pass uses this duration whatever its starting position.
        completeScrollDuration = scrollRect.content.sizeDelta.y / scrollSpeed;
        ResetPosition();
    }

    public void StartInitialScrolling()
    {
        scrollingTween = DOVirtual.DelayedCall(initialDelayToScroll, () =>
        {
            StartScrolling();
        });
    }

    public void ResetPosition()
    {
        StopScrolling();

        // Normalized 1 is the top and 0 the bottom, so the first pass scrolls downward.
        scrollRect.verticalNormalizedPosition = 1;
        targetScrollPosition = 0;
    }

    public void ResumeScrollingAfterDragging()
    {
        StopScrolling();

        scrollingTween = DOVirtual.DelayedCall(scrollDelayAfterDragging, () =>
        {
            StartScrolling();
        });
    }

    public void StartScrolling()
    {
        StopScrolling();
        
        scrollingTween = scrollRect.DOVerticalNormalizedPos(targetScrollPosition, completeScrollDuration)
            .SetEase(scrollEase).OnComplete(ReachedEndOfAutoScroll);
    }

    public void ReachedEndOfAutoScroll()
    {
        StopScrolling();
        
        // Flips the target so the next pass reverses: 0 becomes 1 and 1 becomes 0.
        targetScrollPosition = targetScrollPosition == 1 ? 0 : 1;
        
        scrollingTween = DOVirtual.DelayedCall(autoScrollEndDelay, () =>
        {
            StartScrolling();
        });
    }

    public void StopScrolling()
    {
        if (scrollingTween != null)
        {
            scrollingTween.Kill();
        }
    }

    public void OnPointerEnter()
    {
        pointerOver = true;
        StopScrolling();
    }

    public void OnPointerExit()
    {
        pointerOver = false;

        // Resumes only when no drag is in progress. OnFinishDrag covers the other order, so
        // scrolling restarts after whichever of leaving and releasing happens last.
        if (!dragging)
        {
            ResumeScrollingAfterDragging();
        }
    }

    public void OnStartDrag()
    {
        dragging = true;
    }

    public void OnFinishDrag()
    {
        dragging = false;

        if (!pointerOver)
        {
            ResumeScrollingAfterDragging();
        }
    }
}
