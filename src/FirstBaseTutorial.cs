/*
 * Scripted walkthrough of the first outpost visit. Shortly after StartImpl runs, it chains
 * clickable teacher hints, each one's dismissal calling the next. The hints cover the welcome, two
 * intro texts, the day, threat and food HUD, the first survivor and its class marker, and the
 * start button, and the last one closes the bubble. During the trait step the survivor buttons are
 * locked and the first survivor selected; they are unlocked again before the final hint.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FirstBaseTutorial : AbstractBaseTutorial
{
	/// <summary>
	/// HUD anchors that the bubble moves to in ShowDays, ShowThreat and ShowFood.
	/// </summary>
	[SerializeField]
	private RectTransform dayCounter;

	[SerializeField]
	private RectTransform threatCounter;

	[SerializeField]
	private RectTransform foodBar;

	private CharacterInfoBubble characterBubble;

	protected override bool IsCorrectMission => GameObjectSingleton<TutorialManager>.Instance.currentState == TutorialState.FirstBase;

	private void Awake()
	{
		// Found in Awake, before Start; ShowSurvivorTraits reads its tween timings.
		characterBubble = Object.FindObjectOfType<CharacterInfoBubble>();
	}

	protected override void StartImpl()
	{
		DOVirtual.DelayedCall(0.4f, delegate
		{
			StartTutorial();
		});
	}

	private void StartTutorial()
	{
		teacherBubble.Show();
		teacherBubble.TeacherGoToMiddle();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_welcome"), delegate
		{
			ExplainDeadlyDays();
		});
	}

	private void ExplainDeadlyDays()
	{
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_welcome2"), delegate
		{
			ShowEndGoal();
		});
	}

	private void ShowEndGoal()
	{
		teacherBubble.TeacherGoToMiddle();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_end_goal"), delegate
		{
			ShowDays();
		});
	}

	private void ShowDays()
	{
		teacherBubble.MoveTo(dayCounter.position);
		teacherBubble.TeacherGoLeft();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_day_counter"), delegate
		{
			ShowThreat();
		});
	}

	private void ShowThreat()
	{
		teacherBubble.MoveTo(threatCounter.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_threat_counter"), delegate
		{
			ShowFood();
		});
	}

	private void ShowFood()
	{
		teacherBubble.MoveTo(foodBar.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_food_bar"), delegate
		{
			ShowSurvivors();
		});
	}

	private void ShowSurvivors()
	{
		// Needs the character panel to have spawned at least one item; index 0 is the survivor
		// that every trait hint points at.
		RectTransform firstSurvivorRect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterPanel>().SpawnedItems[0].GetComponent<RectTransform>();
		teacherBubble.MoveTo(firstSurvivorRect.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_survivor_traits"), delegate
		{
			ShowSurvivorTraits();
		});
	}

	private void ShowSurvivorTraits()
	{
		CharacterPanel characterPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterPanel>();
		characterPanel.SpawnedItems[0].MyButton.Select();
		SelectableIconEvents[] characterButtons = characterPanel.GetComponentsInChildren<SelectableIconEvents>();
		// Disables both the event component and the Button so the selection cannot change during
		// the hint; the same array is passed on so exactly these buttons are restored.
		foreach (SelectableIconEvents characterButton in characterButtons)
		{
			characterButton.enabled = false;
			characterButton.GetComponent<Button>().interactable = false;
		}
		// Waits the character bubble's expand plus shrink durations before reading the class
		// marker inside it; for example, 0.3 s and 0.2 s give a 0.5 s delay.
		DOVirtual.DelayedCall(characterBubble.TweenSetting.ExpandingDuration + characterBubble.TweenSetting.ShrinkingDuration, delegate
		{
			RectTransform classMarkerRect = characterBubble.GetComponentInChildren<TutorialSurvivorClassMarker>().GetComponent<RectTransform>();
			teacherBubble.MoveTo(classMarkerRect.position);
			teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_survivor_traits2"), delegate
			{
				ShowStartMission(characterButtons);
			});
		});
	}

	private void ShowStartMission(SelectableIconEvents[] characterButtons)
	{
		foreach (SelectableIconEvents characterButton in characterButtons)
		{
			characterButton.enabled = true;
			characterButton.GetComponent<Button>().interactable = true;
			// Calls each button's deselect handler with no event data after re-enabling it.
			characterButton.OnDeselect(null);
		}
		// Targets whichever button StartButton reports as active.
		RectTransform startButtonRect = Object.FindObjectOfType<StartButton>().GetActiveButton().GetComponent<RectTransform>();
		teacherBubble.MoveTo(startButtonRect.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_base1_start_mission"), delegate
		{
			Close();
		});
	}
}
