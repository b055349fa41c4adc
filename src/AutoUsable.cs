/*
 * Usable that fires as soon as it is selected, without a target position. It spends tokens through
 * the base Usable notifications and finishes either at once or after a delay.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using DG.Tweening;

public class AutoUsable : Usable
{
    [SerializeField]
    [FormerlySerializedAs("eventOnMousePosition")]
    protected Vector3UnityEvent eventOnActivate;
    [SerializeField]
    private float timeForCompletion;
    [SerializeField]
    protected bool forceReEvaluate;

    private TickingUsableTicker usableTicker;

    protected override void Awake()
    {
        base.Awake();
        var specialPowerTokenType = TokenType as SpecialPowerDefinition;
        // Fills an empty display name from the special power definition; other token types keep
        // the empty name.
        if (usableMeta.name == string.Empty && specialPowerTokenType != null)
        {
            usableMeta.name = specialPowerTokenType.Name;
        }
    }

    public override void Selected()
    {
        // There is no target point, so listeners receive Vector3.zero.
        ForceUseAtPosition(Vector3.zero);
    }

    private void ForceUseAtPosition(Vector3 position)
    {
        // Blocks a second activation in the same frame.
        if (WasUsedThisFrame)
            return;

        if(tokenType == null)
        {
            return;
        }
        else if (tokenType.AvailableTokens < RequiredAmountOfTokens)
        {
            NotEnoughEnergy();
            return;
        }
        eventOnActivate.Invoke(position);
        NotifyUse();

        // A zero or negative time finishes in this same call. A positive time, for example 3,
        // finishes three seconds later through a DOTween delayed call.
        if (timeForCompletion <= 0)
        {
            NotifyFinishedUsing();
        }
        else
        {
            DOVirtual.DelayedCall(timeForCompletion, () => { NotifyFinishedUsing(); });
        }

        if (forceReEvaluate)
        {
            TacticHelpers.ForceTargetReEvaluationOfCharacters();
        }
    }
}
