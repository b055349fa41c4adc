/*
 * Decides at startup whether to run the tutorial. It continues if the tutorial is saved as
 * complete, otherwise asks returning players whether to play it, and starts it directly for new
 * players.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class TutorialCompletedChecker : MonoBehaviour
{
	[SerializeField]
	private RunSpecializationList runSpecializations;

	public bool HasPlayedgameBefore
	{
		get
		{
			bool result = false;

			foreach (RunSpecialization specialization in runSpecializations.Objects<RunSpecialization>())
			{
				// Any specialization above level 1 marks the player as returning; the loop does
				// not stop early.
				if (specialization.CurrentLevel > 1)
				{
					result = true;
				}
			}

			return result;
		}
	}

	public void CheckIfNeedsTutorial(Action startTutorialCallback, Action continueCallback)
	{
		if (TutorialManager.IsTutorialComplete)
		{
			continueCallback?.Invoke();
			return;
		}
		else if (HasPlayedgameBefore)
		{
			Popup popup = Popup.Instance;
			popup.SetText("tutorials/prompt_played_before_title", "tutorials/prompt_played_before_description", "yes", "no", true);
			// Declining saves the tutorial as skipped, which also completes the specialization
			// tutorial, then continues; accepting starts the tutorial.
			popup.SetCustomCancelAction(delegate
			{
				GameObjectSingleton<TutorialManager>.Instance.SetTutorialAsSkipped();
				continueCallback?.Invoke();
			});
			popup.ShowPrompt(startTutorialCallback);
			return;
		}
		startTutorialCallback.Invoke();
	}
}
