/*
 * Steers a particle system toward a UI target. The manager assigns a colour, a pointer transform
 * and a canvas target, then calls LockToTarget. That call moves the pointer to the canvas target's
 * position, turned into world space, and starts tracking. Each LateUpdate while tracking, the z
 * velocity curve is scaled by the distance to the pointer and the spawner turns to face it. After
 * selfDestructTimer seconds, the spawner goes back to the pool and the pointer is destroyed. A
 * second helper class places a transform in world space and then zeros its local z.
 */
using DG.Tweening;
using UnityEngine;

public class EnergyParticleSpawner : MonoBehaviour
{
    [SerializeField]
    private float selfDestructTimer = 3f;

    [SerializeField]
    private float speedMultiple = 1f;

    private Transform trackingTarget;

    private Transform FinalCanvasDestination;

    private Transform destinationPoint;

    private Vector3 trackingTargetPosition;

    private Transform myTransform;

    private ParticleSystem particles;

    /// <summary>
    /// Set to true by LockToTarget, and nothing here sets it back.
    /// </summary>
    private bool tracking;

    private void Awake()
    {
        myTransform = transform;
        particles = GetComponent<ParticleSystem>();
    }

    public void AssignTrackingTarget(Transform _target)
    {
        trackingTarget = _target;
    }

    public void AssignFinalCanvasTarget(Transform _target)
    {
        FinalCanvasDestination = _target;
    }

    public void AssignFinalTargetPointer(Transform _target)
    {
        destinationPoint = _target;
    }

    public void AssignEnergy(EnergyType energy)
    {
        var main = particles.main;
        main.startColor = energy.EnergyColor;
    }

    public void LockToTarget()
    {
        UpdateDestination();

        // This flattens the spawner's local z onto its parent's plane without moving it in the
        // other axes.
        myTransform.SetPositionIn2D(myTransform.position);

        tracking = true;

        DOVirtual.DelayedCall(selfDestructTimer, () =>
            {
                GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(myTransform);
                Destroy(destinationPoint.gameObject);
            });
    }

    public void UpdateDestination()
    {
        // The canvas target's position is read as a screen point and turned into a world point for
        // the pointer.
        destinationPoint.SetPositionIn2D(Camera.main.ScreenToWorldPoint(FinalCanvasDestination.position));
    }

    // Keep particles moving towards target by settings new velocity
    private void LateUpdate()
    {
        if (tracking)
        {
            var vel = particles.velocityOverLifetime;

            var velCurve = vel.z;

            // Speed is proportional to the 2D distance, so at a distance of 4 with speedMultiple
            // 1.5 the curve ends at 6, and it falls toward 0 as the spawner nears the target.
            var velScale = Vector2.Distance(myTransform.position, destinationPoint.position) * speedMultiple;

            var mkeys = velCurve.curveMax.keys;
            // Only the last key of the max curve is changed; the curve's earlier shape is kept.
            mkeys[mkeys.Length - 1].value = velScale;
            velCurve.curveMax.keys = mkeys;

            vel.z = velCurve;

            // When a tracking target is set, the spawner follows it, which shifts the emitter
            // while particles keep heading to the pointer.
            if (trackingTarget != null)
                myTransform.SetPositionIn2D(trackingTarget.transform.position);

            myTransform.LookAt(destinationPoint);
        }
    }
}

public static class ParticlePositionExtensions
{
    public static void SetPositionIn2D(this Transform tran, Vector3 worldPosition)
    {
        // Set position forward
        tran.position = worldPosition;

        // Reset local position back, so we remain visible in 2D.
        var localPosition = tran.localPosition;
        // For example, a world point that ends up at local (2, 3, 7) becomes local (2, 3, 0).
        localPosition.z = 0f;

        tran.localPosition = localPosition;
    }
}
