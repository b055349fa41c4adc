/*
 * Drives idle wandering between WanderPoints. Each handle call walks toward the point with a 0.25
 * jitter; once within 0.1 units the character waits one second, then the point is marked as
 * recently visited, which makes it invalid for 30 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WanderHandler: AbstractTargetHandler<WanderPoint>
{
	protected override bool IsValidTargetImpl(WanderPoint target)
	{
		return !lastWanderPoints.Contains(target);
	}

	protected override float GetPriorityImpl(WanderPoint target)
	{
		return target.Priority;
	}

	/// <summary>
	/// -1 means the point has not been reached; one timer is shared by all points.
	/// </summary>
	float reachedPointTime = -1f;

	protected override void HandleImpl(WanderPoint target)
	{
		CharacterResponsibleFor.IsRunning = false;
		CharacterResponsibleFor.MoveTowards(target.Position + RandomExtension.RandomPointOnUnitCircle(0.25f));

		if (distanceToTarget(target) > 0.1f)
		{
			return;
		}

		if (reachedPointTime == -1f)
		{
			reachedPointTime = Time.time;
		}

		if (Time.time - reachedPointTime <= 1f)
		{
			CharacterResponsibleFor.Stay();
			return;
		}

		reachedPointTime = -1f;

		lastWanderPoints.Add(target);
		StartCoroutine(removeTargetFromLastPoints(target));
	}

	IEnumerator removeTargetFromLastPoints(WanderPoint target)
	{
		yield return new WaitForSeconds(30f);
		lastWanderPoints.Remove(target);
	}

	private readonly List<WanderPoint> lastWanderPoints = new List<WanderPoint>();
}
