/*
 * Applies the same unlock rule to a weapon type, judged by its WeaponInformation. Elements that
 * are not weapon type specifications are dropped, and there is no switch to ignore the rule.
 */
using System.Linq;
using UnityEngine;

public class UnlockedWeaponCategoryFilter : AbstractObjectListFilter
{
	protected override bool Filter<T2>(T2 elem)
	{
		RunSpecialization[] specializations = this.runSpecializationList.Objects<RunSpecialization>();
		WeaponTypeSpecification elemAsWeapon = elem as WeaponTypeSpecification;
		return elemAsWeapon != null && (!specializations.Any((RunSpecialization r) => r.Locks(elemAsWeapon.WeaponInformation)) || specializations.Any((RunSpecialization runSpecialization) => runSpecialization.IsAvailable(elemAsWeapon.WeaponInformation)));
	}

	[SerializeField]
	private RunSpecializationList runSpecializationList;
}
