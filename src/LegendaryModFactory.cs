/*
 * Creates a LegendaryMod that ignores its input, allows one use per weapon and returns null as its
 * parameter list.
 */
using UnityEngine;

public class LegendaryModFactory : AbstractWeaponModFactory
{
	public override bool CanBeUsedMultipleTimes()
	{
		return false;
	}

	public override IWeaponMod CreateInstance(WeaponModInput[] input)
	{
		return new LegendaryMod();
	}

	public override string[] RequiredModParameters()
	{
		return null;
	}
}
