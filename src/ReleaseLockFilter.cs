/*
 * List filter that drops any element that is not a ScriptableObject, along with every asset listed
 * in releaseLocked, and passes the rest.
 */
using System.Linq;
using UnityEngine;

public class ReleaseLockFilter : AbstractObjectListFilter
{
	protected override bool Filter<T2>(T2 elem)
	{
		ScriptableObject filteredObject = elem as ScriptableObject;
		return filteredObject != null && !this.releaseLocked.Any((ScriptableObject r) => r == filteredObject);
	}

	[SerializeField]
	private ScriptableObject[] releaseLocked;
}
