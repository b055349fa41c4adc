/*
 * Replays a pop-in animation of a circle and a flag whenever the object is enabled or moves. The
 * circle scales up from zero and the flag grows from zero height. Both ease with an overshoot back
 * to the scales captured in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class RegroupTokenAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform circleTransform;
    private Vector3 initialCircleScale;
    [SerializeField]
    private Transform flagTransform;
    [SerializeField]
    private float duration;
    private Vector3 initialFlagScale;
    private Vector3 lastPosition;
    private Transform myTransform;

    private void Awake()
    {
        this.myTransform = this.transform;
        this.initialCircleScale = this.circleTransform.localScale;
        this.initialFlagScale = this.flagTransform.localScale;
    }

    private void OnEnable()
    {
        this.performAnimation();
    }

    private void Update()
    {
        // Only x and y are compared with the position recorded at the last animation, and any move
        // replays the animation.
        if (Vector2.Distance(this.myTransform.position, this.lastPosition) <= Mathf.Epsilon)
        {
            return;
        }

        this.performAnimation();
    }

    private void performAnimation()
    {
        // Running tweens are killed first so that a restart in mid-animation does not compete with
        // the new tween.
        this.circleTransform.DOKill();
        this.circleTransform.localScale = Vector3.zero;
        this.circleTransform.DOScale(this.initialCircleScale, this.duration).SetEase(Ease.OutBack);
        this.flagTransform.DOKill();
        this.flagTransform.localScale = new Vector3(this.initialFlagScale.x, 0, this.initialFlagScale.z);
        this.flagTransform.DOScale(this.initialFlagScale, this.duration).SetEase(Ease.OutBack);
        this.lastPosition = this.myTransform.position;
    }
}
