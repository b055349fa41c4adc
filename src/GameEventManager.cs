/*
 * Scene-bound singleton that holds the events chosen for the coming wave. AddEvent runs
 * SelectEvent immediately and queues the event. When a wave starts, it waits one frame and then
 * starts every queued event, logs it to analytics and raises EventStarted. When the wave is won,
 * it cleans up each event, empties the list and raises EventsFinished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEventManager : GameObjectSingleton<GameEventManager>
{
    private readonly List<AbstractGameEvent> eventList = new List<AbstractGameEvent>();

    public event Action<AbstractGameEvent> EventStarted;
    public event Action EventsFinished;

    private RAGameManager gameManager;

    /// <summary>
    /// Returning false means the manager is not kept across scene loads.
    /// </summary>
    protected override bool dontDestroyOnLoad
    {
        get { return false; }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        gameManager = RAGameManager.FindInstance();

        // Without a game manager, no wave handlers are attached, so queued events never start or
        // clean up.
        if (gameManager == null)
            return;

        gameManager.WaveStarted += GameManager_WaveStarted;
        gameManager.WaveWon += WaveWon;
    }

    protected override void OnDisable()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= GameManager_WaveStarted;
            gameManager.WaveWon -= WaveWon;
        }
    }

    private void GameManager_WaveStarted(int waveNum)
    {
        StartCoroutine(deferedEventActivation());
    }

    #region UniqueProperty

    public void AddEvent(AbstractGameEvent newEvent)
    {
        newEvent.SelectEvent();

        eventList.Add(newEvent);
    }

    public void RemoveEvent(AbstractGameEvent newEvent)
    {
        eventList.Remove(newEvent);
    }

    #endregion

    private IEnumerator deferedEventActivation()
    {
        // Waits one frame, so StartEvent runs on the frame after WaveStarted.
        yield return null;

        // Each WaveStarted starts every event still in the list. Events leave the list only in
        // WaveWon or RemoveEvent.
        foreach (var item in eventList)
        {
            item.StartEvent();
            GameAnalyticsHelper.Design("gameevent:"+item.ID);
            EventStarted?.Invoke(item);
        }
    }

    private void WaveWon(int wave)
    {
        foreach (var item in eventList)
        {
            item.CleanupEvent();
        }

        // Cleanup runs before the list is cleared, and listeners to EventsFinished see an empty
        // list.
        eventList.Clear();
        EventsFinished?.Invoke();
    }
}
