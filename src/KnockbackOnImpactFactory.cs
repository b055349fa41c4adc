/*
 * Asset factory for a non-repeatable KnockbackOnImpact that combines the input named radius with
 * the configured effect prefab; First throws if that input is missing.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/WeaponMods/Effect/KnockbackArea Mod")]
public class KnockbackOnImpactFactory : AbstractWeaponModFactory
{
	[SerializeField]
	private GameObject effectPrefab;


	private const string Radius = "radius";

    public override string[] RequiredModParameters()
	{
		return new[] { Radius };
	}

	public override IWeaponMod CreateInstance(WeaponModInput[] input)
	{
		return new KnockbackOnImpact(input.First(i => i.name == Radius).value, effectPrefab);
	}

	public override bool CanBeUsedMultipleTimes()
	{
		return false;
	}
}
