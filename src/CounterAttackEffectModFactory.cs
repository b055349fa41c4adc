/*
 * Creates a non-repeatable CounterAttackMod whose multiplier is the input named amount; First
 * throws if that input is missing.
 */
using System.Linq;
using UnityEngine;

public sealed class CounterAttackEffectModFactory : AbstractWeaponModFactory
{
	private const string amount = "amount";

	public override string[] RequiredModParameters()
	{
		return new[] { amount };
	}

	public override IWeaponMod CreateInstance(WeaponModInput[] input)
	{
		return new CounterAttackMod(input.First(i => i.name == amount).value);
	}

	public override bool CanBeUsedMultipleTimes()
	{
		return false;
	}
}
