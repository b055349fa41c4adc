/*
 * Base asset for run score multipliers: subclasses track state during a run and turn the summed
 * points into bonus points, and Name localizes nameKey.
 */
using UnityEngine;

public abstract class AbstractRunRatingMultiplier : ScriptableObject, IRunRatingMultiplier
{
    [SerializeField]
    private string nameKey;

    public abstract void StartTracking();
    public abstract void StopTracking();
    public abstract float BonusMultiplier { get; }
    public abstract int Value(int points);
    public virtual string Name { get { return Loca.Get(nameKey); } }
}
