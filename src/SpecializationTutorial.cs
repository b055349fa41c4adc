/*
 * Runs a two-hint walkthrough when the specialization panel opens, if the main tutorial is
 * complete and the specialization tutorial is not. The first hint is centered, the second points
 * at the first spawned toggle. Clicking through saves the specialization flag and hides the
 * bubble.
 */
using DG.Tweening;
using UnityEngine;

public class SpecializationTutorial : MonoBehaviour
{
	private MetaTreePanel specPanel;

	private TutorialManager tutorialManager;

	private TeacherBubble teacherBubble;

	private void Start()
	{
		tutorialManager = GameObjectSingleton<TutorialManager>.Instance;
		teacherBubble = FindObjectOfType<TeacherBubble>();
		specPanel = FindObjectOfType<MetaTreePanel>();
		specPanel.OnOpenStateChanged += OnOpenStateChanged;
	}

	private void OnDestroy()
	{
		if(specPanel != null)
			specPanel.OnOpenStateChanged -= OnOpenStateChanged;
	}

	private void OnOpenStateChanged(bool open)
	{
		if (!open)
			return;

		// Example: with the main tutorial done and this one not, the hints start 0.5 s after
		// opening; once Finish saves the flag, later openings do nothing.
		if (!TutorialManager.IsSpecTutorialComplete && TutorialManager.IsTutorialComplete)
		{
			DOVirtual.DelayedCall(0.5f, () =>
			{
				FirstHint();
			});
		}
	}

	private void FirstHint()
	{
		teacherBubble.Show();
		teacherBubble.TeacherGoToMiddle();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_specialization_start"), delegate
		{
			SecondHint();
		});
	}

	private void SecondHint()
	{
		// Requires the panel to have spawned at least one toggle.
		RectTransform firstToggleRect = specPanel.SpawnedToggles[0].GetComponent<RectTransform>();
		teacherBubble.TeacherRight();
		teacherBubble.MoveTo(firstToggleRect.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_specialization_end"), delegate
		{
			Finish();
		});
	}

	private void Finish()
	{
		GameObjectSingleton<TutorialManager>.Instance.SetSpecTutorialAsComplete();
		teacherBubble.Hide();
	}
}
