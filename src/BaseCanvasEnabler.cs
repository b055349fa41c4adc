/*
 * Controls the base-screen canvas of start buttons and the camera zoom around the truck's trips.
 * GUI state changes hide or show the canvas at once. Leaving the game for the base hides it and
 * sets flags, so the truck's arrival fades it in and zooms to zoomInSize. Scheduled starvation
 * keeps it hidden until food is distributed. During the game, it fades out when the truck drives
 * and back in when characters unload.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Class to take care about en-and disabling the canvas around the GameHud (the start buttons).
/// </summary>
public class BaseCanvasEnabler : MonoBehaviour {
	[Header("Base Settings")]
	[SerializeField] private float zoomOutSize = 12;
	[SerializeField] private float zoomInSize = 10;

	[SerializeField] private CanvasGroup mainCanvas;
	[SerializeField] private GameObject startButtonsPanel;
	[SerializeField] private GameObject controllerNavigation;

	private GUIStateManager guiStateManager;
	private SurvivorManager survivorManager;
	private SurvivorTruck survivorTruck;
	private FoodResourceEffect foodResourceEffect;
	
	private GUIState oldState;

	/// <summary>
	/// These flags carry a pending reaction from one event to a later one. OnArrivedAtBase clears
	/// all of them except the starvation flag.
	/// </summary>
	private bool waitingForTruckToArriveAtBase;
	private bool waitingForSurvivorToUnload;
	private bool waitingForZoomIn;
	private bool survivorsScheduledToStarve;

	private Camera cam;

	private void Start() {
		cam = Camera.main;

		survivorTruck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
		survivorTruck.OnArrivedAtBase += OnArrivedAtBase;
		survivorTruck.OnStartedDriving += OnStartedDriving;
		survivorTruck.OnStartedUnloadingCharacters += OnStartedUnloadingCharacters;

		guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
		guiStateManager.OnStateChange += OnStateChange;

		foodResourceEffect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FoodResourceEffect>();
		foodResourceEffect.OnFoodCalculated += OnFoodCalculated;
		foodResourceEffect.OnFoodDistributed += OnFoodDistributed;

		survivorManager = GameObjectSingleton<SurvivorManager>.Instance;

		// Applies the current food state and GUI state once, in this order, so that OnStateChange
		// already sees the starvation flag.
		OnFoodCalculated(foodResourceEffect.SurvivorsScheduledToStarve);
		OnStateChange(guiStateManager.CurrentState);
	}

	private void OnDestroy() {
		if (guiStateManager != null) {
			guiStateManager.OnStateChange -= OnStateChange;
		}
		if (survivorTruck != null) {
			survivorTruck.OnArrivedAtBase -= OnArrivedAtBase;
			survivorTruck.OnStartedDriving -= OnStartedDriving;
			survivorTruck.OnStartedUnloadingCharacters -= OnStartedUnloadingCharacters;
		}
		if (foodResourceEffect != null) {
			foodResourceEffect.OnFoodCalculated -= OnFoodCalculated;
			foodResourceEffect.OnFoodDistributed -= OnFoodDistributed;
		}
	}

	private void OnFoodCalculated(bool _survivorsScheduledToStarve) {
		survivorsScheduledToStarve = _survivorsScheduledToStarve;
	}

	private void OnFoodDistributed(bool _survivorsStarved) {

		// With no living survivors in the team the canvas stays as it was, but the starvation flag
		// is cleared either way.
		if(survivorManager.AliveSurvivorsInTeam.Length != 0) {
			FadeToVisible(true);
		}
		survivorsScheduledToStarve = false;
	}

	private void OnStartedDriving(Vector3 dir) {
		// In the game, departure fades the canvas out and marks it to return on unloading. Outside
		// the game, a pending zoom-in first gets a quick 0.1 s zoom out to zoomOutSize.
		if(guiStateManager.CurrentState == GUIState.Game) {
			FadeToVisible(false);
			waitingForSurvivorToUnload = true;
		}
		else {
			if(waitingForZoomIn) {
				cam.DOOrthoSize(zoomOutSize, 0.1f).SetUpdate(false).SetEase(Ease.InOutSine);
			}
		}
	}

	private void OnStartedUnloadingCharacters() {
		// Fades in only if this unload follows a departure seen during the game and the state is
		// still Game.
		if(waitingForSurvivorToUnload) {
			if(guiStateManager.CurrentState == GUIState.Game) {
				FadeToVisible(true);
			}
		}
		waitingForSurvivorToUnload = false;
	}

	private void OnArrivedAtBase() {
		// Only a Game→Base change arms the zoom-in, so any other arrival keeps the current camera
		// size.
		if(waitingForZoomIn) {
			cam.DOOrthoSize(zoomInSize, 1f).SetUpdate(false).SetEase(Ease.InOutSine);
		}
		if (waitingForTruckToArriveAtBase) {
			// A pending show is dropped when starvation is scheduled, and OnFoodDistributed shows
			// the canvas later instead.
			if(!survivorsScheduledToStarve) {
				FadeToVisible(true);
			}
		}
		waitingForTruckToArriveAtBase = false;
		waitingForZoomIn = false;
		waitingForSurvivorToUnload = false;
	}

	private void OnStateChange(GUIState state) {
		if (state == GUIState.Game || state == GUIState.GoingToGame) {
			SetAllVisible(false);
		}
		else {
			// Game→Base arms the zoom even when starvation hides the canvas. In that case the
			// truck's arrival zooms in, but only food distribution fades the canvas in.
			if(oldState == GUIState.Game && state == GUIState.Base) {
				waitingForZoomIn = true;
			}

			if(survivorsScheduledToStarve) {
				SetAllVisible(false);
			}
			else {
				// Game→Base without starvation stays hidden until the truck arrives. Any other
				// non-game state shows the canvas immediately.
				if (oldState == GUIState.Game && state == GUIState.Base) {
					SetAllVisible(false);
					waitingForTruckToArriveAtBase = true;
				}
				else {
					SetAllVisible(true);
				}
			}
		}
		oldState = state;
	}

	private void SetAllVisible(bool visible) {
		// Sets alpha directly with no tween. In Base the start buttons panel is always activated,
		// and only controller navigation follows visible.
		mainCanvas.alpha = visible ? 1 : 0;
		mainCanvas.interactable = visible;
		mainCanvas.blocksRaycasts = visible;
		if (guiStateManager.CurrentState == GUIState.Base) {
			startButtonsPanel.SetActive(true);
			controllerNavigation.SetActive(visible);
		}
	}

	private void FadeToVisible(bool visible) {
		int target = visible ? 1 : 0;
		mainCanvas.interactable = visible;
		mainCanvas.blocksRaycasts = visible;

		// The fade runs on unscaled time, while interactivity switches at once, so a fading-out
		// canvas stops taking input immediately.
		mainCanvas.DOFade(target, 0.25f).SetUpdate(true);
		// Unlike SetAllVisible, hiding here in Base also deactivates the start buttons panel.
		if (guiStateManager.CurrentState == GUIState.Base) {
			startButtonsPanel.SetActive(visible);
			controllerNavigation.SetActive(visible);
		}
	}
}
