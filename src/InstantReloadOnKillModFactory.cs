/*
 * Asset factory for a non-repeatable InstantReloadOnKillMod, whose chance comes from the input
 * named chance; First throws if that input is missing.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/WeaponMods/Effect/Instant Reload")]
public class InstantReloadOnKillModFactory : AbstractWeaponModFactory
{
	private const string chance = "chance";

	public override string[] RequiredModParameters() => new []{ chance };

    public override IWeaponMod CreateInstance(WeaponModInput[] input)
	{
		return new InstantReloadOnKillMod(input.First(i => i.name == chance).value);
	}

	public override bool CanBeUsedMultipleTimes()
	{
		return false;
	}
}
