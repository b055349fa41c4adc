/*
 * Moves a bubble's tail to the side that matches the main transform's local offset. Every frame
 * Update picks a direction from that offset. When the direction differs from the current one, it
 * calls Tweener to set the pivot, the target position and the tail rotation. ForcePositionUpdate
 * makes a change detected in that frame apply instantly.
 */
using DG.Tweening;
using UnityEngine;

public class DynamicBubble : MonoBehaviour
{
    Vector2 LowerTailPivot = new Vector2(0.5f, 0f);
    [Header("Tail Positions")]
    [SerializeField] Vector2 LowerTailPosition;
    Vector2 RightTailPivot = new Vector2(1, 0.5f);
    [SerializeField] Vector2 RightTailPosition;
    Vector2 UpperTailPivot = new Vector2(0.5f, 1);
    [SerializeField] Vector2 UpperTailPosition;
    Vector2 LeftTailPivot = new Vector2(0, 0.5f);
    [SerializeField] Vector2 LeftTailPosition;

    [Header("Tween")]
    [SerializeField] float tweenDuration;
    [SerializeField] Ease tweenEase;

    [SerializeField] float innerPadding = 10;

    [Header("Transforms")]
    [SerializeField] RectTransform rectTran;
    [SerializeField] RectTransform target;
    [SerializeField] Transform tailTransform;
    [SerializeField] Transform mainTransform;

    [SerializeField] Transform leftThreshhold;
    [SerializeField] Transform rightThreshhold;
    [SerializeField] Transform upThreshhold;
    [SerializeField] Transform downThreshhold;

    /// <summary>
    /// The bubble starts as Down, so a position that first resolves to Down triggers no move.
    /// </summary>
    Direction currentDirection = Direction.Down;
    public bool ForcePositionUpdate;

    void Update()
    {
        Vector3 pos = mainTransform.localPosition;

        // The horizontal sides win when x exceeds the absolute y and passes innerPadding. For
        // example, with padding 10, (30, 20) gives Right, (5, 20) falls through to Up, and (0, 5)
        // matches nothing, so the current direction is kept.
        if (pos.x > Mathf.Abs(pos.y) && pos.x > innerPadding)
        {
            if (currentDirection != Direction.Right)
            {
                Tweener(RightTailPivot, RightTailPosition, 0, ForcePositionUpdate);
                currentDirection = Direction.Right;
            }
        }
        else if (Mathf.Abs(pos.x) > Mathf.Abs(pos.y) && pos.x < -innerPadding)
        {
            if (currentDirection != Direction.Left)
            {
                Tweener(LeftTailPivot, LeftTailPosition, 180, ForcePositionUpdate);
                currentDirection = Direction.Left;
            }
        }
        else if (pos.y > innerPadding)
        {
            if (currentDirection != Direction.Up)
            {
                Tweener(UpperTailPivot, UpperTailPosition, 90, ForcePositionUpdate);
                currentDirection = Direction.Up;
            }
        }
        else if (pos.y < -innerPadding)
        {
            if (currentDirection != Direction.Down)
            {
                Tweener(LowerTailPivot, LowerTailPosition, -90, ForcePositionUpdate);
                currentDirection = Direction.Down;
            }
        }

        // The flag is cleared even when no direction changed, so forcing only affects a change
        // found in the same frame.
        ForcePositionUpdate = false;
    }

    void Tweener(Vector2 pivot, Vector2 pos, float tailRotation, bool instant)
    {
        if (instant)
        {
            rectTran.pivot = pivot;
            target.localPosition = pos;
            tailTransform.eulerAngles = Vector3.forward * tailRotation;
        } else
        {
            // These tweens ignore time scale, so they run while the game is paused. The tail
            // rotation snaps a quarter of the way in, for example 0.1 s into a 0.4 s tween.
            rectTran.DOPivot(pivot, tweenDuration).SetEase(tweenEase).SetUpdate(true);
            target.DOLocalMove(pos, tweenDuration).SetEase(tweenEase).SetUpdate(true);
            DOVirtual.DelayedCall(tweenDuration * 0.25f, () => tailTransform.eulerAngles = Vector3.forward * tailRotation).SetUpdate(true);
        }
    }
}
