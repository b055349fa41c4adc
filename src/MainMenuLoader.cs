/*
 * Loads the "Main Menu" scene behind the loading screen. It registers an action with
 * TransitionManager that runs the optional extra callback, starts an async load, and invokes the
 * transition callback once that scene has loaded. The static isLoadingMenu flag drops overlapping
 * requests until that load completes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class MainMenuLoader {

	static bool isLoadingMenu;
	static float delayBeforeLoadingMap = 0.5f;

	public static void LoadMainMenu (Action additionalCallback = null) {
		Action<Action> registerCallback = (callback) => {
			if (isLoadingMenu) {
				return;
			}
			isLoadingMenu = true;
			additionalCallback?.Invoke();

			SceneManager.LoadSceneAsync ("Main Menu");

			UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoadCallback = null;
			sceneLoadCallback = (scene, mode) => {
				Debug.Log ("Scene loaded: " + scene.name);
				if (scene.name != "Main Menu") { return; }
				callback.Invoke ();
				SceneManager.sceneLoaded -= sceneLoadCallback;
				isLoadingMenu = false;
			};
			SceneManager.sceneLoaded += sceneLoadCallback;
		};

		GameObjectSingleton<TransitionManager>.Instance.RegisterActionForLoadingScreen (registerCallback);
	}
}
