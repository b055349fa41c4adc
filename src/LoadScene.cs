/*
 * Waits for the next scene load, then additively loads sceneName once and removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    [SerializeField] private string sceneName;
    
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        LoadTargetScene();
        // Destroying only this component runs OnDisable, which unsubscribes so the additive load
        // does not trigger another one.
        Destroy(this);
    }
    
    void LoadTargetScene() {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }
}
