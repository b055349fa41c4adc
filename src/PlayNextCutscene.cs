/*
 * Chains cutscenes: when this object's PlayableDirector stops, it deactivates this object and
 * activates nextObject.
 */
using UnityEngine;
using UnityEngine.Playables;

public class PlayNextCutscene : MonoBehaviour
{
    [SerializeField] private GameObject nextObject;
    private PlayableDirector director;

    private void Start()
    {
        director = GetComponent<PlayableDirector>();
        director.stopped += stopped;
    }

    private void stopped(PlayableDirector obj)
    {
        // Unsubscribes so the handler runs only once.
        director.stopped -= stopped;
        gameObject.SetActive(false);
        nextObject.SetActive(true);
    }
}
