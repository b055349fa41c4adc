/*
 * Main menu actions that start a new run, a tutorial or a daily run and then load the Game scene.
 * Each path clears the persisted run from the save file and persists it before StartGame. New runs
 * and the tutorial first play the intro cutscene if it hasn't been seen. Awake loads the save
 * before Start checks whether a run can be continued.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

	[SerializeField] SaveGameManager saveGameManager;
	[SerializeField] RunPersistencyManager persistency;
	[SerializeField] GameObject continueButton;
	[SerializeField] DifficultyUI diffUi;

	DailyModeController dailyModeController;
	TutorialCompletedChecker tutorialCompletedChecker;

	void Awake () {
		saveGameManager.Load ();
		dailyModeController = GameObjectSingleton<DailyModeController>.Instance;
	}

	void Start () {
		tutorialCompletedChecker = FindObjectOfType<TutorialCompletedChecker> ();

		// The continue button is shown only when a saved run exists.
		continueButton.SetActive (persistency.IsThereRunToContinue ());
	}

	public void StartNewRun () {
		// This is the path taken when no tutorial is needed: disable daily mode, pick a
		// difficulty, play the cutscene if unseen, then start.
		Action tutorialSlide = () => {
			dailyModeController.DisableDailyMode ();
			diffUi.ShowDifficultyUI(() => {
				DoActionAfterCutscene (() => {
					// Starting fresh over an existing run ends the win streak. The check runs
					// before Clear, which wipes the persisted run.
					if (persistency.IsThereRunToContinue ()) {
						GameObjectSingleton<WinsTracker>.Instance.EndWinStreak ();
					}
					persistency.Clear (saveGameManager.ES3File);
					saveGameManager.Persist ();
					StartGame ();
				});
			});
		};

		// The first action runs when the tutorial is needed; tutorialSlide runs otherwise.
		tutorialCompletedChecker.CheckIfNeedsTutorial (() => StartTutorialGame (), tutorialSlide);
	}

	bool isLoading;

	public void StartGame () {
		// isLoading blocks repeated calls; nothing in this class clears it.
		if (isLoading) { return; }
		GameObjectSingleton<TransitionManager>.Instance.RegisterActionForLoadingScreen ((callback) => {
			// The false argument makes the 0.2 s delay use scaled time.
			DOVirtual.DelayedCall (0.2f, () => {
				SceneManager.LoadScene ("Game");
			}, false);

			UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoadCallback = null;
			sceneLoadCallback = (scene, mode) => {
				// The handler ignores other scenes and removes itself only after Game has loaded
				// and the transition callback has run.
				if (scene.name != "Game") { return; }
				callback.Invoke ();
				SceneManager.sceneLoaded -= sceneLoadCallback;
			};
			SceneManager.sceneLoaded += sceneLoadCallback;
		});
		isLoading = true;
	}

	public void StartTutorialGame () {
		DoActionAfterCutscene (() => {
			dailyModeController.DisableDailyMode ();

			persistency.Clear (saveGameManager.ES3File);
			saveGameManager.Persist ();

			TutorialManager tutorial = GameObjectSingleton<TutorialManager>.Instance;
			tutorial.Active = true;
			tutorial.SetStartingState ();

			StartGame ();
		});
	}

	public void StartDailyGame () {
		persistency.Clear (saveGameManager.ES3File);
		saveGameManager.Persist ();

		dailyModeController.PrepareRunForDaily ();

		StartGame ();
	}

	private void DoActionAfterCutscene (Action action) {
		CutsceneLoader cutsceneLoader = GameObjectSingleton<CutsceneLoader>.Instance;
		// An unseen cutscene is played first, and the action is handed to it to run afterwards.
		if (cutsceneLoader.HasSeenCutscene) {
			action?.Invoke ();
		} else {
			cutsceneLoader.DoLoad (action);
		}
	}
}
