/*
 * Base for in-mission tutorials. When a wave starts while the tutorial is active and the
 * subclass's mission matches, it finds the objective system and the truck, hooks their events and
 * calls WaveStartImpl. Truck unloading leads to CharactersUnloadedImpl. Completing all objectives
 * re-enables the back-to-truck buttons, restores fog timing and calls AllObjectivesCompleteImpl.
 * Subclasses call Pause before each hint and CloseHintAndResumeGame after it.
 */
using DG.Tweening;
using UnityEngine;

public abstract class AbstractDayTutorial : MonoBehaviour
{
	protected SurvivorTruck truck;

	protected TeacherBubble teacherBubble;

	protected RAGameManager gameManager;

	protected MissionBasedObjectiveSysten objectiveSystem;

	protected PauseManager pauseManager;

	protected ZoomToBase zoom;

	protected abstract bool IsCorrectMission { get; }

	protected abstract void WaveStartImpl();

	protected abstract void CharactersUnloadedImpl();

	protected abstract void AllObjectivesCompleteImpl();

	protected virtual void Start()
	{
		pauseManager = GameObjectSingleton<PauseManager>.Instance;
		zoom = Object.FindObjectOfType<ZoomToBase>();
		teacherBubble = Object.FindObjectOfType<TeacherBubble>();
		gameManager = RAGameManager.FindInstance();
		gameManager.WaveStarted += OnWaveStarted;
	}

	/// <summary>
	/// Unsubscribes from each source that was found and drops this object's pause request, so
	/// destroying the object during a hint does not leave the game paused.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (gameManager != null)
		{
			gameManager.WaveStarted -= OnWaveStarted;
		}
		if (objectiveSystem != null)
		{
			objectiveSystem.OnAllObjectivesComplete -= OnAllObjectivesComplete;
		}
		if (truck != null)
		{
			truck.OnStartedUnloadingCharacters -= OnUnloadCharacters;
		}
		if (pauseManager != null)
		{
			pauseManager.RemovePauseRequest(this);
		}
	}

	private void OnWaveStarted(int obj)
	{
		if (GameObjectSingleton<TutorialManager>.Instance.Active && IsCorrectMission)
		{
			// The objective system and truck are looked up only here, so they stay null until a
			// matching wave has started.
			objectiveSystem = Object.FindObjectOfType<MissionBasedObjectiveSysten>();
			objectiveSystem.OnAllObjectivesComplete += OnAllObjectivesComplete;
			truck = Object.FindObjectOfType<SurvivorTruck>();
			truck.OnStartedUnloadingCharacters += OnUnloadCharacters;
			WaveStartImpl();
		}
	}

	private void OnUnloadCharacters()
	{
		// Unsubscribes first so the unload hint runs only once, even if the truck unloads again.
		truck.OnStartedUnloadingCharacters -= OnUnloadCharacters;
		FogClearingManager fogClearingManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FogClearingManager>();
		if (fogClearingManager != null)
		{
			// Lets fog clearing advance while the hint pauses the game; ResetFogManager turns this
			// off again once all objectives are complete.
			fogClearingManager.IgnoreTimescale = true;
		}
		CharactersUnloadedImpl();
	}

	private void OnAllObjectivesComplete()
	{
		// Lookups include inactive buttons so hidden ones are cleared as well; ForceRefresh
		// applies the cleared ForceDisabled flag.
		BackToTruckButton[] truckButtons = Object.FindObjectOfType<SurvivorTruck>().GetComponentsInChildren<BackToTruckButton>(includeInactive: true);
		BackToTruckButton[] panelButtons = Object.FindObjectOfType<CharacterPanel>().GetComponentsInChildren<BackToTruckButton>(includeInactive: true);
		foreach (BackToTruckButton truckButton in truckButtons)
		{
			truckButton.ForceDisabled = false;
			truckButton.ForceRefresh();
		}
		foreach (BackToTruckButton panelButton in panelButtons)
		{
			panelButton.ForceDisabled = false;
			panelButton.ForceRefresh();
		}
		if (objectiveSystem != null)
		{
			objectiveSystem.OnAllObjectivesComplete -= OnAllObjectivesComplete;
		}
		ResetFogManager();
		AllObjectivesCompleteImpl();
	}

	private void ResetFogManager()
	{
		FogClearingManager fogClearingManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FogClearingManager>();
		if (fogClearingManager != null)
		{
			fogClearingManager.IgnoreTimescale = false;
		}
	}

	/// <summary>
	/// Stops panning and the player-target shooter, then requests a pause keyed by this object;
	/// RemovePauseRequest in CloseHintAndResumeGame or OnDestroy releases that same key.
	/// </summary>
	protected void Pause()
	{
		zoom.ForcePanningOff();
		Object.FindObjectOfType<ShootAtPlayerTarget>().ForceDisable();
		pauseManager.RequestPause(this);
	}

	protected void CloseHintAndResumeGame()
	{
		pauseManager.RemovePauseRequest(this);
		zoom.SetFreeMap();
		teacherBubble.Hide();
	}

	protected void FlagTutorialAsFinished()
	{
		Object.Destroy(base.gameObject);
	}
}
