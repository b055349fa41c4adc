/*
 * Drives a character toward a BaseCharacterTarget and, once it is within loading range, marks it
 * arrived, hands it to the subclass's LoadInCharacter and raises OnArrivedAtDestination. A target
 * is valid only while Active is set, and priority jumps to float.MaxValue once the character is in
 * range, so the handler then outranks others. Subclasses decide how loading happens and set
 * LoadedIntoDestination themselves. ArrivedAtDestination stops the character being loaded a second
 * time.
 */
using System;
using UnityEngine;

public abstract class AbstractForcedGroupingHandler : AbstractTargetHandler<BaseCharacterTarget>
{
    public bool ArrivedAtDestination { get; set; }

    public bool LoadedIntoDestination { get; set; }

    public bool Active { get; set; }

    /// <summary>
    /// Occurs when this handler has arrived at its destination
    /// </summary>
    public Action<CharacterBehaviour> OnArrivedAtDestination;
    /// <summary>
    /// Compared with a strict less-than, so a character exactly 2.9 units away is not yet in range.
    /// </summary>
    protected virtual float rangeToLoadIn { get => 2.9f; }

    public virtual bool AutoReturn { get => false; }


    protected override bool IsValidTargetImpl(BaseCharacterTarget target)
    {
        return Active;
    }

    protected override float GetPriorityImpl(BaseCharacterTarget target)
    {
        // An active handler that is out of range stays valid but scores 0, so it only wins
        // selection once the character is near the target.
        if (!Active || !this.reachedTarget(target))
        {
            return 0.0f;
        }

        return float.MaxValue;
    }

    protected override void HandleImpl(BaseCharacterTarget target)
    {
        if (!this.CharacterResponsibleFor.IsVisible)
        {
            return;
        }
        if (ArrivedAtDestination)
        {
            return;
        }

        if (this.reachedTarget(target))
        {
            this.ArrivedAtDestination = true;
            this.LoadInCharacter(this.CharacterResponsibleFor);
            this.OnArrivedAtDestination?.Invoke(this.CharacterResponsibleFor);
        }
        else if(AutoReturn)
        {
            // Only auto-returning handlers steer the character themselves. The 1.5 speed-factor
            // buff is keyed to this handler so that QuitImpl can remove exactly this buff.
            this.CharacterResponsibleFor.IsRunning = true;
            this.CharacterResponsibleFor.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, 1.5f);
            this.CharacterResponsibleFor.MoveTowardsTarget(target);
        }
    }

    private bool reachedTarget(BaseCharacterTarget target)
    {
        return distanceToTarget(target) < this.rangeToLoadIn;
    }

    protected override void QuitImpl(BaseCharacterTarget target)
    {
        this.CharacterResponsibleFor.BuffAccounting.RemoveBuff(this, BuffType.SpeedFactor);
        if (!this.AutoReturn)
        {
            return;
        }
        this.CharacterResponsibleFor.IsRunning = false;
    }


    protected abstract void LoadInCharacter(CharacterBehaviour character, Action characterLoadedInCallback = null);
}
