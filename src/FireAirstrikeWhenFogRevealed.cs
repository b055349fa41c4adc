/*
 * Turns fog reveals into random airstrikes: every cell position reported by the fog manager rolls
 * once against chance and, on success, launches an airstrike at that world position. Reveals
 * within afterWaveStartDelay seconds of the latest wave start are ignored.
 */
using System;
using UnityEngine;

public class FireAirstrikeWhenFogRevealed : MonoBehaviour
{
    [SerializeField]
    private float afterWaveStartDelay;

    [SerializeField]
    private FogClearingManager fogManager;
    [SerializeField]
    private AirstrikeLauncher airstrikeLauncher;

    [SerializeField]
    private float chance;

    private float waveStartTime;
    private RAGameManager gameManager;

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += OnWaveStarted;
    }

    private void OnEnable()
    {
        fogManager.RevealedWorldPosition += OnReveleadPosition;
    }

    private void OnDisable()
    {
        fogManager.RevealedWorldPosition -= OnReveleadPosition;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
        }

        if (fogManager != null)
        {
            fogManager.RevealedWorldPosition -= OnReveleadPosition;
        }
    }

    private void OnReveleadPosition(Vector3 worldPosition)
    {
        // waveStartTime stays 0 until the first wave starts, so before then the delay counts from
        // time zero.
        if (Time.time - waveStartTime < afterWaveStartDelay) return;

        // With a chance of 0.1, about one revealed cell in ten calls in an airstrike.
        var chanceFromFight = UnityEngine.Random.value < chance;

        if (chanceFromFight)
        {
            airstrikeLauncher.LaunchAirStrike(worldPosition);
        }
    }

    private void OnWaveStarted(int obj)
    {
        waveStartTime = Time.time;
    }
}
