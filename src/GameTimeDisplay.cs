/*
 * Shows the wave time as text and on a sun/moon bar, driven by game-manager events. Wave start
 * begins a once-per-second day refresh and also listens for wave-time changes. Night start
 * switches the colour and shows the night countdown with the bar full, and a won wave or finished
 * game stops the refresh. Each handler calls StopTimers first, so at most one refresh coroutine
 * runs.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameTimeDisplay : MonoBehaviour
{
    [SerializeField] 
    private TextMeshProUGUI waveTime;
    
    [SerializeField] 
    private SunMoonBar sunMoonBar;

    [SerializeField]
    private Color daytimeColor;

    [SerializeField]
    private Color nighttimeColor;
    
    private RAGameManager gameManager;

    private TimeBasedWaveProgress currentDayProgress;

    private string RemainingTimeString => gameManager.DayProgress.ProgressRepresentation;
    
    /// <summary>
    /// Empty unless the day progress is time based, since only that kind has a night
    /// representation.
    /// </summary>
    private string RemainingNightString
    {
        get
        {
            if (gameManager.DayProgress is TimeBasedWaveProgress timeBasedWaveProgress)
            {
                return timeBasedWaveProgress.NightProgressRepresentation;
            }

            return string.Empty;
        }
    }
    
    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        
        if (gameManager != null)
        {
            gameManager.WaveStarted += InstanceOnWaveStarted;
            gameManager.WaveWon += InstanceWaveWon;
            gameManager.GameFinished += InstanceGameFinished;
            gameManager.DangerTimeStarted += InstanceOnNightTimeStarted;
        }

    }

    /// <summary>
    /// OnNewWaveTimeSet is removed here as well because each wave start adds it, not Start.
    /// </summary>
    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= InstanceOnWaveStarted;
            gameManager.WaveWon -= InstanceWaveWon;
            gameManager.GameFinished -= InstanceGameFinished;
            gameManager.DangerTimeStarted -= InstanceOnNightTimeStarted;
            gameManager.OnNewWaveTimeSet -= RefreshTimeVisual;
        }
    }

    private void InstanceOnWaveStarted(int i)
    {
        StopTimers();
        
        waveTime.color = daytimeColor;

        // Remove-then-add keeps a single subscription across waves, so each time change refreshes
        // once.
        gameManager.OnNewWaveTimeSet -= RefreshTimeVisual;
        gameManager.OnNewWaveTimeSet += RefreshTimeVisual;
        StartCoroutine(DayTimerUpdate());
    }

    private void InstanceOnNightTimeStarted()
    {
        StopTimers();
        
        waveTime.color = nighttimeColor;
        
        StartCoroutine(NightTimerUpdate());
    }

    private void InstanceWaveWon(int i)
    {
        StopTimers();
    }
    
    private void InstanceGameFinished(bool b)
    {
        StopTimers();
    }

    private void StopTimers()
    {
        StopAllCoroutines();

        if (currentDayProgress != null)
        {
            gameManager.OnNewWaveTimeSet -= RefreshTimeVisual;
        }
    }

    private IEnumerator DayTimerUpdate()
    {
        // One WaitForSeconds is reused; the loop refreshes at once and then every scaled second
        // until stopped.
        WaitForSeconds second = new WaitForSeconds(1);
        
        while (true)
        {
            RefreshTimeVisual();
            
            yield return second;
        }
    }

    /// <summary>
    /// Public and also the OnNewWaveTimeSet handler, so a time change shows without waiting for the
    /// next tick.
    /// </summary>
    public void RefreshTimeVisual()
    {
        waveTime.text = RemainingTimeString;
        sunMoonBar.Percentage = gameManager.DayProgress.Progress;
    }
    
    private IEnumerator NightTimerUpdate()
    {
        WaitForSeconds second = new WaitForSeconds(1);
        
        while (true)
        {
            
            waveTime.text = RemainingNightString;
            // The bar stays full for the whole night.
            sunMoonBar.Percentage = 1;
            
            yield return second;
        }
    }
}
