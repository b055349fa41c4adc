/*
 * Base asset for one scored category: subclasses hook game events in StartTracking, unhook them in
 * StopTracking, and report a Count and its points.
 */
using UnityEngine;

public abstract class AbstractRunRatingPoints : ScriptableObject, IRunRatingPoints
{
    [SerializeField]
    private string nameKey;

    public abstract int Value { get; }

    public abstract int Count { get; }

    public abstract void StartTracking();

    public abstract void StopTracking();

    public virtual string Name { get { return Loca.Get(nameKey); } }
}
