/*
 * Adapts the untyped ICharacterTarget calls made through ITargetHandler to typed abstract hooks
 * for one target type T, which subclasses implement. IsResponsibleFor does a runtime type test,
 * while the other public methods cast without checking, so a target of another type throws
 * InvalidCastException unless callers ask IsResponsibleFor first. OnEnable caches the
 * CharacterBehaviour on the same GameObject, which the distance helpers and subclasses read.
 */
using System;
using UnityEngine;

public abstract class AbstractTargetHandler<T> : MonoBehaviour, ITargetHandler where T : ICharacterTarget
{
    protected abstract bool IsValidTargetImpl(T target);

    protected abstract float GetPriorityImpl(T target);

    protected abstract void HandleImpl(T target);

    public CharacterBehaviour CharacterResponsibleFor { get; private set; }


    Type TypeResponsibleFor => typeof(T);


    public bool IsResponsibleFor(ICharacterTarget target)
    {
        var responsible = TypeResponsibleFor.IsInstanceOfType(target);
        return responsible;
    }


    public float GetPriority(ICharacterTarget target)
    {
        // Comparing through Equals(null) also catches destroyed Unity objects, so those score 0
        // without reaching the subclass.
        if (target == null || target.Equals(null))
        {
            return 0f;
        }

        var casted = CastedTarget(target);
        var prio = GetPriorityImpl(casted);
        return prio;
    }


    public void Handle(ICharacterTarget target)
    {
        var casted = CastedTarget(target);
        HandleImpl(casted);
    }


    public bool IsValidTarget(ICharacterTarget target)
    {
        var casted = CastedTarget(target);
        var validity = IsValidTargetImpl(casted);
        return validity;
    }


    public void Quit(ICharacterTarget target)
    {
        var casted = CastedTarget(target);
        QuitImpl(casted);
    }


    protected virtual void QuitImpl(T target)
    {
    }


    protected T CastedTarget(ICharacterTarget target)
    {
        return (T)target;
    }

    private void OnEnable()
    {
        CharacterResponsibleFor = GetComponent<CharacterBehaviour>();
        doOnEnable();
    }

    protected virtual void doOnEnable()
    {
    }

    protected float distanceToTarget(ICharacterTarget target)
    {
        return distanceToTarget(target.Position);
    }

    /// <summary>
    /// The Vector2 parameter means a target position loses its z before the distance is measured.
    /// </summary>
    protected float distanceToTarget(Vector2 target)
    {
        return Vector3.Distance(target, CharacterResponsibleFor.Position);
    }


    protected float nearnessScore(ICharacterTarget target)
    {
        // Inverse distance scaled by 10, then raised slightly: at distance 5, 10 / 5 = 2 and
        // 2^1.05 ≈ 2.07.
        var nearnessScore = Mathf.Pow(1f / distanceToTarget(target) * 10f, 1.05f);
        return nearnessScore;
    }
}
