/*
 * Base for tutorials in the outpost screen. While the tutorial is active and the subclass reports
 * its mission, entering Outpost runs StartImpl and entering MissionSelect destroys this object.
 * The GUI state is listened to from Start until OnDestroy.
 */
using UnityEngine;

public abstract class AbstractBaseTutorial : MonoBehaviour
{
	protected TeacherBubble teacherBubble;

	protected GUIStateManager guiStateManager;

	protected TutorialManager tutorialManager;

	protected abstract bool IsCorrectMission { get; }

	protected abstract void StartImpl();

	protected virtual void Start()
	{
		tutorialManager = GameObjectSingleton<TutorialManager>.Instance;
		teacherBubble = Object.FindObjectOfType<TeacherBubble>();
		guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
		guiStateManager.OnStateChange += OnGuiStateChange;
		// Replays the current state, so a tutorial that loads while already in Outpost still
		// starts.
		OnGuiStateChange(guiStateManager.CurrentState);
	}

	protected virtual void OnDestroy()
	{
		if (guiStateManager != null)
		{
			guiStateManager.OnStateChange -= OnGuiStateChange;
		}
	}

	private void OnGuiStateChange(GUIState guiState)
	{
		if (tutorialManager.Active && IsCorrectMission)
		{
			if (guiState == GUIState.MissionSelect)
			{
				FlagTutorialAsFinished();
			}
			else if (guiState == GUIState.Outpost)
			{
				StartImpl();
			}
		}
	}

	protected void Close()
	{
		teacherBubble.Hide();
	}

	protected void FlagTutorialAsFinished()
	{
		Object.Destroy(base.gameObject);
	}
}
