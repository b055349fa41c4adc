/*
 * Switches a target object on once the given tutorial page has been read. This happens either at
 * Start, if the page is already read, or when the page's finished event fires. The handler then
 * removes its own subscription.
 */
using UnityEngine;

public class EnableWhenTutorialFinished : MonoBehaviour
{
    [SerializeField] private TutorialPage tutorial;
    [SerializeField] private GameObject target;

    private void Start()
    {
        // The subscription is made before the read check. If the page is already read, ShowMe runs
        // at once and removes the subscription again.
        tutorial.OnTutorialFinished += ShowMe;
        if (tutorial.HasBeenRead)
        {
            ShowMe();
        }
    }

    private void OnDestroy()
    {
        if (tutorial != null)
        {
            tutorial.OnTutorialFinished -= ShowMe;
        }
    }

    private void ShowMe()
    {
        target.SetActive(true);

        if (tutorial != null)
        {
            tutorial.OnTutorialFinished -= ShowMe;
        }
    }
}
