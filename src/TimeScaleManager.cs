/*
 * Combines slow-down requests from any number of requesters into Unity's global time scale,
 * keeping the lowest requested factor. Each set or remove recomputes the result at once. Both
 * Time.timeScale and Time.fixedDeltaTime are scaled from the values captured in Awake. While the
 * PauseManager reports paused, recomputation is skipped, and it runs again once pausing ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeScaleManager : GameObjectSingleton<TimeScaleManager>
{
    /// <summary>
    /// Keyed by requester identity, so a requester holds at most one factor and a repeated set
    /// overwrites it.
    /// </summary>
    Dictionary<object, float> requests = new Dictionary<object, float>();
    PauseManager pauseManager;

    float startingTimescale;
    float startingFixedDeltaTime;

    public void Awake()
    {
        startingTimescale = Time.timeScale;
        startingFixedDeltaTime = Time.fixedDeltaTime;
        
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
        pauseManager.OnPauseStateChanged += OnPauseStateChanged;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if(pauseManager != null)
        {
            pauseManager.OnPauseStateChanged -= OnPauseStateChanged;
        }
    }

    public void RemoveTimeScaleRequest(object requester)
    {
        if(requests.ContainsKey(requester))
        {
            requests.Remove(requester);
        }
        
        CheckRequests();
    }

    public void SetTimeScaleRequest(object requester, float value)
    {
        // Values are kept within 0 to 1, so a request can only slow time down and cannot raise it
        // above the starting scale.
        value = Mathf.Clamp01(value);
        
        float currentValue = 0f;
        if(requests.TryGetValue(requester, out currentValue))
        {
            requests[requester] = value;
        }
        else
        {
            requests.Add(requester, value);
        }
        
        CheckRequests();
    }

    void CheckRequests()
    {
        // While paused the stored requests are not applied; OnPauseStateChanged applies them when
        // pausing ends.
        if(pauseManager.Paused) return;
        
        var d = 1f;
        foreach(var kv in requests)
        {
            // Keeps the smallest value. Requests of 0.5 and 0.2 give 0.2. With no requests d stays
            // 1, which restores the starting values.
            d = Mathf.Clamp(d, 0f, kv.Value);
        }
    
        Time.timeScale = startingTimescale * d;
        // Scaling fixedDeltaTime by the same factor keeps the number of physics steps per real
        // second unchanged while time is slowed.
        Time.fixedDeltaTime = startingFixedDeltaTime * d;
    }

    private void OnPauseStateChanged(bool paused)
    {
        if(!paused)
        {
            CheckRequests();
        }
    }
}
