/*
 * Asset factory that creates a non-repeatable EnergyRefillOnKillMod from the input named chance
 * and the configured energy type; First throws if that input is missing.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/WeaponMods/Effect/Energy Refill on Kill")]
public class EnergyDropOnKillModFactory : AbstractWeaponModFactory
{
	private const string chance = "chance";

	[SerializeField]
	private EnergyType energyToRefill;

	public override string[] RequiredModParameters() => new []{ chance };

    public override IWeaponMod CreateInstance(WeaponModInput[] input)
	{
		return new EnergyRefillOnKillMod(input.First(i => i.name == chance).value, energyToRefill);
	}

	public override bool CanBeUsedMultipleTimes()
	{
		return false;
	}
}
