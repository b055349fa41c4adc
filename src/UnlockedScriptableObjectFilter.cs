/*
 * List filter that keeps a ScriptableObject if no specialization lists it among its unlockables,
 * or if at least one specialization has reached the level that makes it available. IgnoreFilter
 * passes every ScriptableObject, and non-ScriptableObjects never pass.
 */
using System.Linq;
using UnityEngine;

public class UnlockedScriptableObjectFilter : AbstractObjectListFilter
{
	public bool IgnoreFilter { get; set; }

	protected override bool Filter<T2>(T2 elem)
	{
		RunSpecialization[] specializations = this.runSpecializationList.Objects<RunSpecialization>();
		ScriptableObject filteredObject = elem as ScriptableObject;
		return filteredObject != null && (this.IgnoreFilter || !specializations.Any((RunSpecialization r) => r.Locks(filteredObject)) || specializations.Any((RunSpecialization runSpecialization) => runSpecialization.IsAvailable(filteredObject)));
	}

	[SerializeField]
	private RunSpecializationList runSpecializationList;
}
