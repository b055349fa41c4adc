/*
 * Walkthrough for the first map. On wave start it sets the night timer to 3600 and gives each
 * living team survivor a melee buff sourced from the tutorial manager. After unloading it listens
 * to two serialized objectives. It shows camera and movement hints, a looting hint once the move
 * objective completes, and an objectives-panel hint once looting completes. When all objectives
 * finish, it advances the tutorial state to SecondBase, points at the truck and then destroys
 * itself.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public sealed class FirstDayTutorial : AbstractDayTutorial
{
	[SerializeField]
	private AbstractObjectiveDefinition moveToPositionObjective;

	[SerializeField]
	private AbstractObjectiveDefinition lootFirstHouseObjective;

	/// <summary>
	/// Makes AirstrikeHint act only on its first call for this instance.
	/// </summary>
	private bool showedAirstrikeHint;

	protected override bool IsCorrectMission => GameObjectSingleton<TutorialManager>.Instance.currentState == TutorialState.FirstMap;

	protected override void WaveStartImpl()
	{
		gameManager.ChangeNightTimer(3600f);
		foreach (CharacterBehaviour survivor in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
		{
			survivor.BuffAccounting.AddBuff(GameObjectSingleton<TutorialManager>.Instance, BuffType.MeleeStats, 1f);
		}
	}

	protected override void AllObjectivesCompleteImpl()
	{
		// Set before the delayed hint, so later wave starts no longer match IsCorrectMission for
		// this tutorial.
		GameObjectSingleton<TutorialManager>.Instance.currentState = TutorialState.SecondBase;
		DOVirtual.DelayedCall(0.5f, delegate
		{
			BackToBusHint();
		});
	}

	protected override void CharactersUnloadedImpl()
	{
		// Subscribed only after unloading, so any objective progress before then is not seen by
		// these handlers.
		moveToPositionObjective.ProgressChanged += MoveObjectiveUpdated;
		lootFirstHouseObjective.ProgressChanged += LootObjectiveUpdated;
		DOVirtual.DelayedCall(1f, delegate
		{
			CameraHint();
		});
	}

	private void MoveObjectiveUpdated(float progress)
	{
		// Progress events can fire many times; the handler acts only once Completed is true and
		// then unsubscribes, so the looting hint is scheduled once.
		if (moveToPositionObjective.Completed)
		{
			DOVirtual.DelayedCall(0.5f, delegate
			{
				LootingHouseHint();
			});
			moveToPositionObjective.ProgressChanged -= MoveObjectiveUpdated;
		}
	}

	private void LootObjectiveUpdated(float progress)
	{
		if (lootFirstHouseObjective.Completed)
		{
			DOVirtual.DelayedCall(0.5f, delegate
			{
				ObjectivesPanelHint();
			});
			lootFirstHouseObjective.ProgressChanged -= LootObjectiveUpdated;
		}
	}

	private void CameraHint()
	{
		Pause();
		teacherBubble.Show();
		teacherBubble.TeacherGoToMiddle();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game1_camera"), delegate
		{
			MovementHint();
		});
	}

	private void MovementHint()
	{
		TargetArea targetArea = Object.FindObjectOfType<TargetArea>();
		zoom.ZoomTo(targetArea.transform);
		targetArea.GetComponent<RemoveFog>().enabled = true;
		teacherBubble.TeacherGoLeft();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game1_movement"), delegate
		{
			CloseHintAndResumeGame();
		});
	}

	private void LootingHouseHint()
	{
		Pause();
		// Picks the first marker whose TreatAsSurvivorHouse is false, in the order
		// FindObjectsOfType returns them.
		TutorialHouseSpawnMarker tutorialHouseSpawnMarker = Object.FindObjectsOfType<TutorialHouseSpawnMarker>().FirstOrDefault((TutorialHouseSpawnMarker t) => !t.TreatAsSurvivorHouse);
		zoom.ZoomTo(tutorialHouseSpawnMarker.transform);
		teacherBubble.Show();
		teacherBubble.TeacherGoLeft();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game1_looting_objects"), delegate
		{
			CloseHintAndResumeGame();
		});
	}

	private void ObjectivesPanelHint()
	{
		Pause();
		RectTransform centerPoint = Object.FindObjectOfType<TutorialObjectivePanel>().CenterPoint;
		teacherBubble.Show();
		teacherBubble.TeacherRight();
		teacherBubble.SetHoleScaleMultiplier(2f);
		teacherBubble.MoveTo(centerPoint.position);
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game1_objectives"), delegate
		{
			CloseHintAndResumeGame();
		});
	}

	/// <summary>
	/// On the first call it pauses, zooms to the airstrike tree marker, enables its RemoveFog and
	/// shows the hint; later calls return without effect.
	/// </summary>
	public void AirstrikeHint()
	{
		if (!showedAirstrikeHint)
		{
			showedAirstrikeHint = true;
			Pause();
			TutorialAirstrikeTreeMarker tutorialAirstrikeTreeMarker = Object.FindObjectOfType<TutorialAirstrikeTreeMarker>();
			zoom.ZoomTo(tutorialAirstrikeTreeMarker.transform);
			tutorialAirstrikeTreeMarker.GetComponent<RemoveFog>().enabled = true;
			teacherBubble.Show();
			teacherBubble.TeacherRight();
			teacherBubble.MoveToCenter();
			teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game1_airstrike"), delegate
			{
				CloseHintAndResumeGame();
			});
		}
	}

	private void BackToBusHint()
	{
		Pause();
		zoom.ZoomTo(truck.transform);
		teacherBubble.Show();
		teacherBubble.TeacherRight();
		teacherBubble.MoveToCenter();
		teacherBubble.GenericClickableHint(Loca.Get("tutorials/walkthrough_game1_back_to_bus"), delegate
		{
			CloseHintAndResumeGame();
			// Destroying the object after resuming also runs the base OnDestroy unsubscription.
			FlagTutorialAsFinished();
		});
	}
}
