/*
 * Keeps an object wandering by tweening it to random points within ±variance of its start
 * position, and chaining a new tween each time one completes. The object can optionally be flipped
 * on x to face the direction it moves.
 */
using DG.Tweening;
using UnityEngine;

public class RandomMovementInCircle : MonoBehaviour
{
    [SerializeField] private Vector2 variance;
    [SerializeField] private float speed;
    [SerializeField] private Ease ease;

    [SerializeField] private bool enableFlipping;

    /// <summary>
    /// OnEnable runs before Start, so this flag stops a tween from starting before the base
    /// position and scale have been captured.
    /// </summary>
    private bool initialized = false;

    private Tween tween;
    private Vector3 basePosition;
    private Vector3 baseScale;

    private Transform movementTransform;
    
    private void Start()
    {
        movementTransform = transform;
        baseScale = movementTransform.localScale;
        basePosition = movementTransform.position;
        tween = TweenToRandom();

        initialized = true;
    }

    private void OnEnable()
    {
        if (!initialized)
        {
            return;
        }

        tween = TweenToRandom();
    }

    private void OnDisable()
    {
        // Killing the tween without completing it skips OnComplete, which stops the chain while
        // the object is disabled.
        tween?.Kill(false);
    }

    private Tween TweenToRandom()
    {
        // Targets are drawn from a rectangle around basePosition, so the drift never builds up
        // over time.
        Vector3 targetPosition = basePosition;
        targetPosition.x += UnityEngine.Random.Range(-variance.x, variance.x);
        targetPosition.y += UnityEngine.Random.Range(-variance.y, variance.y);
        
        return TweenTo(targetPosition);
    }

    private Tween TweenTo(Vector3 targetPos)
    {
        Vector3 position = movementTransform.position;
        
        // Duration is distance / speed, which keeps the speed constant. For example, a distance of
        // 2 at speed 4 takes 0.5 s. The distance is measured in x and y only.
        float distance = Vector2.Distance(position, targetPos);
        
        if (enableFlipping)
        {
            Vector3 targetScale = baseScale;

            // Negating x when the target lies to the left mirrors baseScale, so the object faces
            // the way it moves.
            if (position.x > targetPos.x)
            {
                targetScale.x *= -1;
            }

            movementTransform.localScale = targetScale;
        }

        return movementTransform.DOMove(targetPos, distance / speed)
            .SetEase(ease)
            .OnComplete(() => { tween = TweenToRandom(); });
    }
}
