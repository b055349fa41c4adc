/*
 * Asset factory for a non-repeatable HealOnKillMOd, whose heal amount comes from the input named
 * amount; First throws if that input is missing.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RA/WeaponMods/Effect/HealOnKIll")]
public sealed class HealOnKillEffectModFactory : AbstractWeaponModFactory
{
	private const string amount = "amount";

	public override string[] RequiredModParameters()
	{
		return new[] {amount};
	}

	public override IWeaponMod CreateInstance(WeaponModInput[] input)
	{
		return new HealOnKillMOd(input.First(i => i.name == amount).value);
	}

	public override bool CanBeUsedMultipleTimes()
	{
		return false;
	}
}
