/*
 * Runs the truck, camera, pause menu and transition screen when survivors leave for a map and when
 * they return. Start fetches these from the singleton lookup, so dispatch and return calls must
 * come after Start. Pausing is blocked at the start of each sequence and allowed again near its
 * end. Both sequences subscribe a handler to OnReadyToHide that removes itself after it first
 * runs.
 */
using System;
using UnityEngine;

public class SurvivorTruckDispatcher : MonoBehaviour
{
	private SurvivorTruck truck;
	private ZoomToBase cam;

	private GameBalanceTempToPermTransition gameBalanceTempToPermTransition;


	private PauseMenu pauseMenu;

	public event Action OnFinishedDispatching;


	public event Action OnFinishedReturning;


	private void Start()
	{
		pauseMenu = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<PauseMenu>();
		truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
		cam = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ZoomToBase>();
		gameBalanceTempToPermTransition = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<GameBalanceTempToPermTransition>();
	}

	/// <summary>
	/// Dispatch runs in stages: characters are loaded, the truck drives to the map, and then the
	/// loading screen sequence begins.
	/// </summary>
	public void DispatchSurvivors(Action<Action> loadingScreen, Action completedCallback)
	{
		pauseMenu.PauseAllowed = false;
		truck.LoadInCharacters(delegate
		{
			truck.StartMovingToMap(delegate
			{
				startLoadingScreen(loadingScreen, completedCallback);
			});
		});
	}

	public void ReturnSurvivors(Action<Action> backToBase, Action completedCallback, Action coveredScreenCallback = null)
	{
		pauseMenu.PauseAllowed = false;
		Action onReadyToHide = null;
		// The handler is declared before it is assigned so that it can unsubscribe itself by
		// reference.
		onReadyToHide = delegate
		{
			cam.LockToBase();
			SurvivorTruck truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
			truck.ArriveAtBase(delegate
			{
				truck.LoadOutCharacters(delegate
				{
					gameBalanceTempToPermTransition.QueueTransfer();
				});
				pauseMenu.PauseAllowed = true;
			});
			OnFinishedReturning?.Invoke();
			GameObjectSingleton<TransitionManager>.Instance.OnReadyToHide -= onReadyToHide;
		};
		GameObjectSingleton<TransitionManager>.Instance.OnReadyToHide += onReadyToHide;
		// While the screen is covered, the camera follows the bus and the overlay is told whether
		// it is sunset, which holds when there is no day progress or the progress has reached 1.
		GameObjectSingleton<TransitionManager>.Instance.SetLoadingBubble(delegate
		{
			coveredScreenCallback?.Invoke();
			cam.LockToDrivingBus();
			IWaveProgress dayProgress = RAGameManager.FindInstance().DayProgress;
			bool itsSunsetTime = dayProgress == null || dayProgress.Progress >= 1f;
			GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<BaseOverlayController>().SunDown(itsSunsetTime);
		}, null);
		GameObjectSingleton<TransitionManager>.Instance.RegisterActionForLoadingScreen(backToBase);
	}

	private void startLoadingScreen(Action<Action> loadingScreen, Action completedCallback)
	{
		Action cinematic = delegate
		{
			cam.LockToDrivingBus();
		};
		Action animation = delegate
		{
			OnFinishedDispatching?.Invoke();
		};
		Action onReadyToHide = null;
		// completedCallback runs only when the transition is ready to hide, and pausing is allowed
		// again at that point.
		onReadyToHide = delegate
		{
			completedCallback?.Invoke();
			pauseMenu.PauseAllowed = true;
			GameObjectSingleton<TransitionManager>.Instance.OnReadyToHide -= onReadyToHide;
		};
		GameObjectSingleton<TransitionManager>.Instance.OnReadyToHide += onReadyToHide;
		GameObjectSingleton<TransitionManager>.Instance.SetLoadingBubble(cinematic, animation);
		GameObjectSingleton<TransitionManager>.Instance.RegisterActionForLoadingScreen(loadingScreen);
	}
}
