/*
 * Fires a configurable UnityEvent a set delay after each wave start. It subscribes to the game
 * manager while enabled and unsubscribes when disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class OnWaveStartEvent : MonoBehaviour
{
    [SerializeField]
    private UnityEvent waveStartedEvent;

    private RAGameManager gameManager;
    [SerializeField]
    private float delay;

    void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += InvokeEvent;
    }

    void OnDisable()
    {
        gameManager.WaveStarted -= InvokeEvent;
    }

    private void InvokeEvent(int i)
    {
        // Each wave start runs its own coroutine, so a delay longer than the gap between waves
        // queues several invocations.
        StartCoroutine(delayedEvent());
    }

    private IEnumerator delayedEvent()
    {
        yield return new WaitForSeconds(delay);
        waveStartedEvent.Invoke();
    }
}
