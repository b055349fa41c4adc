/*
 * Plays a transition and reloads the "Game" scene whenever the prestige level changes after the
 * first reported value. The transition hands a loader action to TransitionManager's loading
 * screen, and that action signals completion once the new scene has loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PrestigeTransition : MonoBehaviour
{
    [SerializeField] private Text text;
    [SerializeField] private VariableSound transitionSound;

    private Animator animator;
    private PrestigeManager prestigeManager;
    private readonly int showAnimationId = Animator.StringToHash("show");
    /// <summary>
    /// -1 marks that no level has been seen yet.
    /// </summary>
    private int startingPrestigeLevel = -1;

    private void Start()
    {
        animator = GetComponent<Animator>();
        prestigeManager = FindObjectOfType<PrestigeManager>();
        prestigeManager.PrestigeLevelChanged += GoToPrestige;
    }

    public void GoToPrestige(int level)
    {
        // The first event only records the starting level and does not start a transition.
        if (startingPrestigeLevel == -1)
        {
            startingPrestigeLevel = level;
            return;
        }


        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(transitionSound);

        animator.SetTrigger(showAnimationId);

        text.text = string.Format(Loca.Get("changing_years"), level);

        
        StartCoroutine(RefreshGameScene());
    }
    
    
    

    /// <summary>
    /// Waits 3 s so the show animation can play, then registers an action. The loading screen runs
    /// the action, which starts the delayed scene load and hooks sceneLoaded.
    /// </summary>
    private IEnumerator RefreshGameScene()
    {
        yield return new WaitForSeconds(3f);
        
        System.Action<System.Action> action = (callback) =>
        {
           StartCoroutine(LoadScene());

            // The handler is declared as null first so that the lambda can refer to itself and
            // unsubscribe once "Game" has loaded. Scenes with any other name are ignored.
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoadCallback = null;
            sceneLoadCallback = (scene, mode) =>
            {
                if (scene.name == "Game")
                {
                    callback();
                    SceneManager.sceneLoaded -= sceneLoadCallback;
                }
            };

            SceneManager.sceneLoaded += sceneLoadCallback;
        };
        
        GameObjectSingleton<TransitionManager>.Instance.RegisterActionForLoadingScreen(action);
    }
    
   

    private IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(0.2f);
        
        SceneManager.LoadScene("Game");
    }
    
}
