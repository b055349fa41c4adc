/*
 * Moves straight toward destination at MaxSpeed every frame while CanMove is set, without any path
 * search. ForceRepath and RepathRate have no effect. ReachedEndOfPath is true within
 * pathEndedDistance, measured in 2D.
 */
using UnityEngine;

public class AIPathDDFast : MonoBehaviour, IPathfinder
{
    [SerializeField]
    private float maxSpeed;
    [SerializeField]
    private float pathEndedDistance = 0.1f;
    private Transform myTransform;

    public bool CanMove { get; set; }
    public float MaxSpeed { get; set; }

    public Vector3 destination { get; set; }

    public float RepathRate { get; set; }

    /// <summary>
    /// Converting to Vector2 ignores z, so depth does not count toward the distance.
    /// </summary>
    public bool ReachedEndOfPath => Vector2.Distance(destination, myTransform.position) < pathEndedDistance;

    void Awake()
    {
        myTransform = transform;
    }

    public void ForceRepath()
    {
        
    }

    void Update()
    {
        if (!CanMove) { return; }

        // Once the object is exactly at the destination, the normalized zero vector stays zero and
        // it stops.
        var toTarget = (destination - myTransform.position).normalized;
        myTransform.Translate(Time.deltaTime * MaxSpeed * toTarget, Space.World);
    }

    /// <summary>
    /// Maps the interface's enabled property onto the component's own enabled flag.
    /// </summary>
    bool IPathfinder.enabled { get => base.enabled; set => base.enabled = value; }
}
