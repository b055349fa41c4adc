/*
 * Plays the "Intro Cutscene" scene additively behind a loading-screen transition and remembers in
 * the save file that it was seen. DoLoad stores the caller's finish callback and hands
 * TransitionManager an action that hides the listed objects, starts the load and calls the
 * transition's callback 0.2 s after that scene arrives. TriggerFinishedCallback sets the flag,
 * runs the stored callback and destroys the loader.
 */
using System;
using DG.Tweening;
using ZENRIVAN.SaveX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class CutsceneLoader : GameObjectSingleton<CutsceneLoader>
{
    [SerializeField] private GameObject[] toHide;

    private readonly string saveKey = "introCutscenePlayed";

    protected override bool dontDestroyOnLoad => false;

    public bool HasSeenCutscene
    {
        // Stored as an int: 1 means seen, and a missing key reads as 0.
        get => SaveFactory.CryptedSaveFile.GetInt(saveKey, 0) == 1;
        set => SaveFactory.CryptedSaveFile.SetInt(saveKey, value ? 1 : 0);
    }


    private Action cachedCallback;

    public void DoLoad(Action finishedCallback)
    {
        cachedCallback = finishedCallback;

        Action<Action> loadingAction = (callback) =>
        {
            foreach (var item in toHide)
            {
                item.SetActive(false);
            }
            SceneManager.LoadSceneAsync("Intro Cutscene", LoadSceneMode.Additive);

            // It is declared as null first so the lambda can refer to itself when it unsubscribes.
            UnityAction<Scene, LoadSceneMode> sceneLoadCallback = null;

            sceneLoadCallback = (scene, mode) =>
            {
                Debug.Log("Scene loaded: " + scene.name);

                // Other scenes that finish loading meanwhile are ignored, and the handler stays
                // subscribed.
                if(scene.name != "Intro Cutscene") return;
                DOVirtual.DelayedCall(0.2f, () => callback());

                SceneManager.sceneLoaded -= sceneLoadCallback;
            };

            SceneManager.sceneLoaded += sceneLoadCallback;
        };

        GameObjectSingleton<TransitionManager>.Instance.RegisterActionForLoadingScreen(loadingAction);
    }

    public void TriggerFinishedCallback()
    {
        HasSeenCutscene = true;
        cachedCallback?.Invoke();
        Destroy(gameObject);
    }
}
