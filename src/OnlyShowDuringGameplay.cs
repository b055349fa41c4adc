/*
 * Keeps this object active only while a wave is running: a wave start shows it, and a won wave or
 * a finished game hides it.
 */
using UnityEngine;

public class OnlyShowDuringGameplay : MonoBehaviour
{
    private RAGameManager gameManager;

    /// <summary>
    /// Subscribing in Awake rather than OnEnable keeps the handlers attached while the object is
    /// inactive, so a later wave start can reactivate it. The current wave state is applied at
    /// once.
    /// </summary>
    private void Awake()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += WaveStarted;
        gameManager.WaveWon += WaveWon;
        gameManager.GameFinished += GameFinished;
        if (gameManager.WaveInfo.IsWaveRunning)
        {
            StartedWave();
        }
        else
        {
            EndedWave();
        }
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= WaveStarted;
            gameManager.WaveWon -= WaveWon;
            gameManager.GameFinished -= GameFinished;
        }
    }

    private void WaveStarted(int wave)
    {
        StartedWave();
    }

    private void WaveWon(int wave)
    {
        EndedWave();
    }

    private void GameFinished(bool win)
    {
        EndedWave();
    }

    private void StartedWave()
    {
        gameObject.SetActive(true);
    }

    private void EndedWave()
    {
        gameObject.SetActive(false);
    }
}
