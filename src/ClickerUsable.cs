/*
 * Usable triggered by a world click. Each frame, Update asks WorldMouseClicker for a position from
 * the configured input, skips clicks on loot, and passes the rest to ForceClick. ForceClick
 * applies the optional position validator and the token check. ForceUseAtPosition then raises the
 * serialized and C# events and notifies use and completion in one step. Other code can call
 * ForceClick to get the same checks, or ForceUseAtPosition to skip them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class ClickerUsable : Usable
{
    public ClickerInputType InputType => inputType;

    [SerializeField]
    private Vector3UnityEvent eventOnMousePosition;
    [SerializeField]
    private bool forceReEvaluate;
    [SerializeField]
    private ClickerInputType inputType = ClickerInputType.SecondaryButton;
    [SerializeField]
    private bool checkForLoot = true;

    public bool UseValidator { set; get; } = true;

    private WorldMouseClicker mouseClicker;
    private CurrencyLooter currencyLooter;
    [SerializeField]
    private MonoBehaviour positionValidatorProvider;
    IPositionValidator positionValidator;

    protected override void Awake()
    {
        base.Awake();
        mouseClicker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WorldMouseClicker>();
        // Optional: with no provider, or a provider without an IPositionValidator, every position
        // passes.
        positionValidator = positionValidatorProvider?.GetComponent<IPositionValidator>();
        currencyLooter = FindObjectOfType<CurrencyLooter>();

        var specialPowerTokenType = TokenType as SpecialPowerDefinition;
        // Fills an empty display name from the special power definition.
        if (usableMeta.name == string.Empty && specialPowerTokenType != null)
        {
            usableMeta.name = specialPowerTokenType.Name;
        }
    }

    public event System.Action<Vector3> UsedAtPosition;

    private void Update()
    {
        if (WasUsedThisFrame)
            return;

        if (mouseClicker == null)
            return;

        if (!mouseClicker.TryGetWorldPosition(out Vector3 pos, inputType))
            return;

        //loot check
        if(checkForLoot)
            if (currencyLooter != null && currencyLooter.LootAtPosition(pos).Length > 0)
                return;

        ForceClick(pos);
    }

    public void ForceClick(Vector3 pos)
    {
        if (WasUsedThisFrame)
            return;

        // Turning UseValidator off lets through positions the validator would reject.
        if (UseValidator)
            if (positionValidator != null && !positionValidator.ValidPosition(pos))
                return;

        if (tokenType.AvailableTokens < RequiredAmountOfTokens)
        {
            NotEnoughEnergy();
            return;
        }

        ForceUseAtPosition(pos);
    }


    public void ForceUseAtPosition(Vector3 position)
    {
        eventOnMousePosition.Invoke(position);
        UsedAtPosition?.Invoke(position);
        NotifyUse();
        // Use and completion are notified together, so this usable has no duration.
        NotifyFinishedUsing();

        if (forceReEvaluate)
        {
            TacticHelpers.ForceTargetReEvaluationOfCharacters();
        }
    }
}
