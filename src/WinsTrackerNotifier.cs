/*
 * Passes the game manager's end-of-game signal to the wins tracker, recording a win or ending the
 * streak. Games in daily mode or the tutorial count for neither.
 */
using UnityEngine;

public class WinsTrackerNotifier : MonoBehaviour
{
	private void Start()
	{
		this.winsTracker = GameObjectSingleton<WinsTracker>.Instance;
		this.gameManager = RAGameManager.FindInstance();
		// Subscribed in Start and removed in OnDestroy, which checks first that the manager was
		// found.
		this.gameManager.BeginGameFinished += this.GameFinished;
	}

	private void OnDestroy()
	{
		if (this.gameManager != null)
		{
			this.gameManager.BeginGameFinished -= this.GameFinished;
		}
	}

	private void GameFinished(bool win)
	{
		if (GameObjectSingleton<DailyModeController>.Instance.Active)
		{
			return;
		}
		if (GameObjectSingleton<TutorialManager>.Instance.Active)
		{
			return;
		}
		if (win)
		{
			this.winsTracker.RegisterGameWin();
			return;
		}
		this.winsTracker.EndWinStreak();
	}

	private RAGameManager gameManager;

	private WinsTracker winsTracker;
}
