/*
 * Asset factory for a non-repeatable GoreOnDamage built from the input named amount; First throws
 * if that input is missing.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/WeaponMods/Effect/GoreOnDamage")]
public class GoreOnDamageModFactory : AbstractWeaponModFactory
{
	private const string amount = "amount";

	public override string[] RequiredModParameters()
	{
		return new[] {amount};
	}

	public override IWeaponMod CreateInstance(WeaponModInput[] input)
	{
		return new GoreOnDamage(input.First(i => i.name == amount).value);
	}

	public override bool CanBeUsedMultipleTimes()
	{
		return false;
	}
}
