using System.Linq;
using UnityEngine;

/// <summary>
/// Builds CharacterStatMod instances for the configured buff type from the rolled input named
/// amount.
/// </summary>
public class CharacterStatsModifierFactory : AbstractWeaponModFactory
{
    private const string amount = "amount";

    [SerializeField]
	private BuffType buff;

    public BuffType Buff => buff;

    public override string[] RequiredModParameters()
    {
        return new[] { amount };
    }

    public override IWeaponMod CreateInstance(WeaponModInput[] input)
    {
        return new CharacterStatMod(buff, findAmountInput(input));
    }

    private static float findAmountInput(WeaponModInput[] input)
    {
        // First throws if no input is named amount, so the inputs passed to CreateInstance must
        // include that name.
        return input.First(i => i.name == amount).value;
    }

    public override bool CanBeUsedMultipleTimes()
    {
        // A mod may appear more than once on a weapon only when it is not marked as an effect mod.
        if (IsEffectMod)
            return false;
        return true;
    }
}
