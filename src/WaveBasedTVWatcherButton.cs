/*
 * TV watch button usable once per wave. A completed watch hides it until the game manager reports
 * the next wave start.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveBasedTVWatcherButton : AbstractTvWatcherButton
{
    private RAGameManager gameManager;
    private bool watchedThisWave = false;

    protected override string callerId()
    {
        return "wave";
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        gameManager = RAGameManager.FindInstance();
        // Subscribed on every enable and removed in OnDisable, which keeps one handler per enabled
        // period.
        gameManager.WaveStarted += OnWaveStarted;
    }

    private void OnDisable()
    {
        gameManager.WaveStarted -= OnWaveStarted;
    }

    protected override void watchingComplete()
    {
        watchedThisWave = true;
    }

    protected override bool shouldHide()
    {
        return watchedThisWave;
    }

    private void OnWaveStarted(int i)
    {
        watchedThisWave = false;
    }
}
