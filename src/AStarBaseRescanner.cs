/*
 * Debounces graph rescans. Each ScheduleRefresh cancels the pending one, so a burst of requests
 * less than 0.1 s apart ends in a single Scan.
 */
using Pathfinding;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Rescans the AStar Graph during a delayed call to avoid endless path redetecting (happens for ore "mines")
/// </summary>
public class AStarBaseRescanner : MonoBehaviour {
	private AstarPath astar;
	private bool refreshing;
	private Tween tween;

	private void Awake() {
		astar = GetComponent<AstarPath>();
	}

	private void OnDestroy() {
		tween?.Kill();
	}

	public void ScheduleRefresh() {
		tween?.Kill();
		tween = DOVirtual.DelayedCall(0.1f, () => {
			astar.Scan();
		});
	}
}
