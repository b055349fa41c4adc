/*
 * List filter that keeps an asset unless it is the signature of some specialization other than the
 * selected one. Nothing passes while no specialization is selected or when the element is not a
 * ScriptableObject. IgnoreFilter lets every ScriptableObject through, but only once a
 * specialization is selected.
 */
using System.Linq;
using UnityEngine;

public class RunSpecializationSignatureFilter : AbstractObjectListFilter
{
	public bool IgnoreFilter { get; set; }

	protected override bool Filter<T2>(T2 elem)
	{
		RunSpecialization currentRunSpecialization = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization;
		if (currentRunSpecialization == null)
		{
			return false;
		}
		ScriptableObject filteredObject = elem as ScriptableObject;
		if (filteredObject == null)
		{
			return false;
		}
		RunSpecialization[] runSpecializations = this.runSpecializationList.Objects<RunSpecialization>();
		// Example: if specializations A and B exist, A is selected and the item is B's signature,
		// the check fails for B and the item is dropped; A's own signatures pass.
		return this.IgnoreFilter || runSpecializations.All((RunSpecialization s) => s == currentRunSpecialization || !s.IsSignature(filteredObject));
	}

	[SerializeField]
	private RunSpecializationList runSpecializationList;
}
