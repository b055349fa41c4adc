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

			foreach (RunSpecialization allElement in runSpecializations.Objects<RunSpecialization>())
			{
				if (allElement.CurrentLevel > 1)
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
			Popup instance = Popup.Instance;
			instance.SetText("tutorials/prompt_played_before_title", "tutorials/prompt_played_before_description", "yes", "no", true);
			instance.SetCustomCancelAction(delegate
			{
				GameObjectSingleton<TutorialManager>.Instance.SetTutorialAsSkipped();
				continueCallback?.Invoke();
			});
			instance.ShowPrompt(startTutorialCallback);
			return;
		}
		startTutorialCallback.Invoke();
	}
}
