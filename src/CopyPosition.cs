/*
 * Snaps this object to the target's position each late update, and does nothing while no target is
 * set.
 */
using UnityEngine;

public class CopyPosition : MonoBehaviour
{
	[SerializeField]
	private Transform target;

	private Transform myTransform;

	private void Start()
	{
		myTransform = base.transform;
	}

	private void LateUpdate()
	{
		if (target != null)
		{
			myTransform.position = target.position;
		}
	}
}
