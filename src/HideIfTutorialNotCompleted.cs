/*
 * Shows or hides its GameObject by tutorial progress. It is active once the tutorial is complete,
 * and otherwise inactive unless ignoreIfPlayedBefore is set and a TutorialCompletedChecker reports
 * an earlier play. The state is re-evaluated after completion and, when refreshOnTutorialReset is
 * set, after a reset.
 */
using DG.Tweening;
using UnityEngine;

public class HideIfTutorialNotCompleted : MonoBehaviour
{
	private TutorialManager tutorialManager;

	[SerializeField]
	private bool ignoreIfPlayedBefore;

	[SerializeField]
	private bool refreshOnTutorialReset;

	private void Awake()
	{
		tutorialManager = GameObjectSingleton<TutorialManager>.Instance;
		tutorialManager.OnTutorialComplete += Refresh;
		if (refreshOnTutorialReset)
		{
			tutorialManager.OnTutorialReset += Refresh;
		}
		DetermineState();
	}

	private void DetermineState()
	{
		if (TutorialManager.IsTutorialComplete)
		{
			base.gameObject.SetActive(value: true);
		}
		else if (ignoreIfPlayedBefore)
		{
			TutorialCompletedChecker tutorialCompletedChecker = Object.FindObjectOfType<TutorialCompletedChecker>();
			// With ignoreIfPlayedBefore set but no checker in the scene, the active state is left
			// as it is.
			if (tutorialCompletedChecker != null)
			{
				if (tutorialCompletedChecker.HasPlayedgameBefore)
				{
					base.gameObject.SetActive(value: true);
				}
				else
				{
					base.gameObject.SetActive(value: false);
				}
			}
		}
		else
		{
			base.gameObject.SetActive(value: false);
		}
	}

	private void OnDestroy()
	{
		if (tutorialManager != null)
		{
			tutorialManager.OnTutorialComplete -= Refresh;
			// Removing the reset handler is harmless even when it was never added.
			tutorialManager.OnTutorialReset -= Refresh;
		}
	}

	private void Refresh(bool skipped)
	{
		Refresh();
	}

	private void Refresh()
	{
		// The 0.1 s delay runs on scaled time, so while the time scale is zero the check waits.
		DOVirtual.DelayedCall(0.1f, delegate
		{
			DetermineState();
		}, ignoreTimeScale: false);
	}
}
