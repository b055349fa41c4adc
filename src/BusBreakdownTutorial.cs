/*
 * Tutorial for the bus-breakdown mission. Shortly after the wave starts it sets the night timer to
 * zero, removes the tutorial manager's melee buff, keeps the truck's back-to-truck buttons
 * disabled and switches off the reviver. After unloading it shows two chained clickable hints,
 * then resumes play and keeps raising night difficulty while the wave runs. When the game finishes
 * it marks the tutorial complete and shows a final hint, then destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class BusBreakdownTutorial : AbstractDayTutorial
{
	protected override bool IsCorrectMission => GameObjectSingleton<TutorialManager>.Instance.currentState == TutorialState.BusBreakdown;

	protected override void Start()
	{
		base.Start();
		// Subscribed on Start, outside the base class's wave-start gate, so OnGameFinished makes
		// its own state check.
		gameManager.BeginGameFinished += OnGameFinished;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (gameManager != null)
		{
			gameManager.BeginGameFinished -= OnGameFinished;
		}
	}

	protected override void WaveStartImpl()
	{
		DOVirtual.DelayedCall(0.4f, StartTutorial);
	}

	protected override void AllObjectivesCompleteImpl()
	{
	}

	protected override void CharactersUnloadedImpl()
	{
		DOVirtual.DelayedCall(1f, FirstHint);
	}

	private void StartTutorial()
	{
		gameManager.ChangeNightTimer(0f);
		foreach (CharacterBehaviour survivor in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
		{
			// Matches the buff FirstDayTutorial adds, which also uses the tutorial manager as its
			// source and MeleeStats as its type.
			survivor.BuffAccounting.RemoveBuff(GameObjectSingleton<TutorialManager>.Instance, BuffType.MeleeStats);
		}
		SurvivorTruck survivorTruck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
		BackToTruckButton[] truckButtons = survivorTruck.GetComponentsInChildren<BackToTruckButton>(includeInactive: true);
		foreach (BackToTruckButton backToTruckButton in truckButtons)
		{
			backToTruckButton.ForceDisabled = true;
		}
		Reviver reviver = Object.FindObjectOfType<Reviver>();
		reviver.ResurectedInWave = true;
		reviver.EndWave(0);
		reviver.IsActive = false;
	}

	private void FirstHint()
	{
		GameObjectSingleton<PauseManager>.Instance.RequestPause(this);
		ZoomToBase zoomToBase = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ZoomToBase>();
		TruckCooldownMarker cooldownMarker = truck.GetComponentInChildren<TruckCooldownMarker>();
		zoomToBase.ZoomTo(cooldownMarker.transform);
		teacherBubble.Show();
		teacherBubble.TeacherGoLeft();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_end_breakdown"), delegate
		{
			SecondHint();
		});
	}

	private void SecondHint()
	{
		teacherBubble.TeacherGoToMiddle();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_end_breakdown_2"), delegate
		{
			FinishStartingHints();
		});
	}

	private void FinishStartingHints()
	{
		CloseHintAndResumeGame();
		StartCoroutine(IncreaseDificulty());
	}

	/// <summary>
	/// Every 0.5 s of scaled time it forces a night difficulty increase. The running check comes
	/// before each wait, so the loop stops at the first check after the wave ends.
	/// </summary>
	private System.Collections.IEnumerator IncreaseDificulty()
	{
		while (gameManager.WaveInfo.IsWaveRunning)
		{
			yield return new WaitForSeconds(0.5f);
			gameManager.ForceNightDifficultyIncrease();
		}
	}

	private void OnGameFinished(bool win)
	{
		TutorialManager tutorialManager = GameObjectSingleton<TutorialManager>.Instance;
		// Same test as IsCorrectMission plus Active, because this event bypasses the base class's
		// wave-start gate.
		if (tutorialManager.Active && tutorialManager.currentState == TutorialState.BusBreakdown)
		{
			tutorialManager.SetTutorialAsComplete(skipped: false);
			// The pause is keyed by this object, so CloseHintAndResumeGame in the callback removes
			// it.
			GameObjectSingleton<PauseManager>.Instance.RequestPause(this);
			teacherBubble.Show();
			teacherBubble.TeacherGoToMiddle();
			teacherBubble.MoveToCenter();
			teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_end_survivors_died"), delegate
			{
				CloseHintAndResumeGame();
				FlagTutorialAsFinished();
			});
		}
	}
}
