/*
 * Deletes objective memory keys when their scope runs out and then calls the owner's reset
 * callback. Day scopes are counted down by one each time the game manager starts a wave; second
 * scopes wait in a coroutine on this scene-bound singleton. Callers hand in the memory, key and
 * scope through EnforceScope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BitStrap;

public class GameObjectiveScopeEnforcer : GameObjectSingleton<GameObjectiveScopeEnforcer>
{
    /// <summary>
    /// Tracks one day-scoped key and the days still left before it is reset.
    /// </summary>
    public class MemoryLifetimeHandle
    {
        public string key;
        public GameObjectiveMemory memory;
        public Action onReset;
        public GameObjectiveScope remainingScope;
    }

    private RAGameManager currentGameManager;
    private readonly List<MemoryLifetimeHandle> daysLifetimeHandles = new List<MemoryLifetimeHandle>();

    protected override bool dontDestroyOnLoad => false;

    private void Awake()
    {
        // If no game manager exists, no wave events arrive and day scopes never expire.
        currentGameManager = RAGameManager.FindInstance();
        if (currentGameManager != null)
        {
            currentGameManager.WaveStarted += OnWaveStarted;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (currentGameManager != null)
        {
            currentGameManager.WaveStarted -= OnWaveStarted;
        }
    }

    private void OnWaveStarted(int obj)
    {
        checkHandles(daysLifetimeHandles);
    }

    private static void checkHandles(List<MemoryLifetimeHandle> handlesToCheck)
    {
        foreach (var handle in handlesToCheck)
        {
            var scope = handle.remainingScope;
            // Each wave start removes one day: a scope of 3 resets its key at the third wave start
            // after registration.
            scope.duration -= 1f;
            handle.remainingScope = scope;
            if (handle.remainingScope.duration <= 0f)
            {
                resetMemorySlot(handle.memory, handle.key, handle.onReset);
            }
        }

        // Finished handles are removed after the loop, since removing inside foreach would break
        // the enumeration.
        handlesToCheck.RemoveAll(h => h.remainingScope.duration <= 0f);
    }

    public void EnforceScope(string key, GameObjectiveMemory mem, GameObjectiveScope spanDefinition, Action onReset = null)
    {
        switch (spanDefinition.scopeType)
        {
            case ScopeType.Days:
                handleDays(mem, key, spanDefinition, onReset);
                break;
            case ScopeType.Seconds:
                handleSeconds(mem, key, spanDefinition, onReset);
                break;
        }
    }

    private void handleDays(GameObjectiveMemory mem, string key, GameObjectiveScope spanDefinition, Action onReset = null)
    {
        // A negative duration means the key is never reset; a duration of 0 resets at the next
        // wave start.
        if (spanDefinition.duration < 0f)
        {
            return;
        }

        // A key already counting down for this memory keeps its countdown; repeat calls do not
        // restart it.
        if (daysLifetimeHandles.Any(h => h.memory == mem && h.key == key))
        {
            return;
        }

        daysLifetimeHandles.Add(new MemoryLifetimeHandle { key = key, memory = mem, onReset = onReset, remainingScope = spanDefinition });
    }


    private void handleSeconds(GameObjectiveMemory mem, string key, GameObjectiveScope spanDefinition, Action onReset = null)
    {
        // Unlike days, each call starts its own timer with no duplicate check; timers stop if this
        // object is destroyed.
        StartCoroutine(resetMemAfterSeconds(mem, key, spanDefinition.duration, onReset));
    }

    private IEnumerator resetMemAfterSeconds(GameObjectiveMemory mem, string key, float seconds, Action onReset = null)
    {
        yield return new WaitForSeconds(seconds);
        resetMemorySlot(mem, key, onReset);
    }

    private static void resetMemorySlot(GameObjectiveMemory mem, string key, Action onReset)
    {
        mem.Delete(key);
        onReset?.Invoke();
    }
}
