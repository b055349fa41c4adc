/*
 * Asset factory for a non-repeatable PushEffectMod built from the input named chance; First throws
 * if that input is missing.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/WeaponMods/Effect/Push Mod")]
public class PushEffectModModFactory : AbstractWeaponModFactory
{
	private const string chance = "chance";

	public override string[] RequiredModParameters() => new []{ chance };

    public override IWeaponMod CreateInstance(WeaponModInput[] input)
	{
		return new PushEffectMod(input.First(i => i.name == chance).value);
	}

	public override bool CanBeUsedMultipleTimes()
	{
		return false;
	}
}
