/*
 * Asset that makes WeaponStatsMod instances for its configured buff, with the value taken from the
 * input named by the amount constant.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/WeaponMods/Weapon Stat Modifier")]
public class WeaponStatsModifierFactory : AbstractWeaponModFactory
{
    [SerializeField]
    private WeaponBuffs buff;

    private const string amount = "amount";

    public WeaponBuffs Buff
    {
        get
        {
            return buff;
        }
    }

    public override string[] RequiredModParameters()
    {
        return new string[] { amount };
    }

    public override IWeaponMod CreateInstance(WeaponModInput[] input)
    {
        return new WeaponStatsMod(buff, findAmountInput(input));
    }

    private static float findAmountInput(WeaponModInput[] input)
    {
        // First throws if no input has that name, so the inputs must include the parameter listed
        // by RequiredModParameters.
        float amountValue = input.First((i) => i.name == amount).value;
        return amountValue;
    }

    public override bool CanBeUsedMultipleTimes()
    {
        // Effect mods are reported as not reusable; every other mod of this kind is.
        return IsEffectMod ? false : true;
    }
}
