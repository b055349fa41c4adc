/*
 * On enable, parks the panel 8000 units to the left and subscribes to EventStarted. For each event
 * without DontShowGui, it fills in the texts and slides the panel to the centre over one second.
 * After a three second delay it slides the panel out to the right over another second. The event
 * sound plays if one is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI that appears at the bottom of the screen when an event has started
/// featuring a title and description.
/// </summary>
public class GameEventStartUI : MonoBehaviour
{
    [SerializeField]
    private Text descriptionText;
    [SerializeField]
    private GameEventManager gameEventManager;
    [SerializeField]
    private Text titleText;
    [SerializeField] 
    private VariableSound eventSound;

    private void OnEnable()
    {
        transform.localPosition = Vector3.left* 8000;
        gameEventManager.EventStarted += OnEventStarted;
    }

    private void OnEventStarted(AbstractGameEvent obj)
    {
        if (obj.DontShowGui) return;
            
        titleText.text = obj.EventName;
        descriptionText.text = obj.EventDescription;
        // Resets to the left first, because a previous announcement leaves the panel parked on the
        // right.
        transform.localPosition = Vector3.left * 8000;
        transform.DOLocalMove(Vector3.zero, 1f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            transform.DOLocalMove(Vector3.right * 8000f, 1f).SetEase(Ease.InOutBack).SetDelay(3f);
        });

        if (eventSound != null)
           SoundSpawner.Instance.PlaySound(eventSound);
    }

    private void OnDisable()
    {
        // Unsubscribing here keeps a disabled panel from reacting to later events.
        if (gameEventManager != null)
            gameEventManager.EventStarted -= OnEventStarted;
    }
}
