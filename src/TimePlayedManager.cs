/*
 * Counts qualifying play sessions and seconds of play, restores both from PlayerPrefs on start,
 * and reports when both pass the thresholds for a rate-me prompt. It polls each second for the
 * game manager, counts the session once found unless it is already marked valid, then adds a
 * second per second until the manager is gone and searches again.
 */
using System.Collections;
using UnityEngine;

public class TimePlayedManager : GameObjectSingleton<TimePlayedManager> {
    [SerializeField] private int ValidSessionsPlayed;
    [SerializeField] private int TotalTimePlayed;

    /// <summary>
    /// TotalTimePlayed grows by one per second, so 1800 means 30 minutes of play.
    /// </summary>
    private readonly int minutesOfPlaytimeNeeded = 1800;
    private readonly int gameplaySessionsNeeded = 3;

    private RAGameManager gameManager;

    public bool isCurrentSessionValid { get; set; } = false;
    private Coroutine validationRoutine;

    /// <summary>
    /// Sessions must exceed three, so the fourth valid session is the first that qualifies.
    /// </summary>
    public bool IsReadyToShowRateMePopup => TotalTimePlayed >= minutesOfPlaytimeNeeded && ValidSessionsPlayed > gameplaySessionsNeeded;

    public void Reset() {
        ValidSessionsPlayed = 0;
        TotalTimePlayed = 0;
        PlayerPrefs.SetInt("ValidSessionsPlayed", ValidSessionsPlayed);
        PlayerPrefs.SetInt("TotalTimePlayed", TotalTimePlayed);
    }

    // Start is called before the first frame update
    private void Start() {
        if (PlayerPrefs.HasKey("ValidSessionsPlayed")) {
            ValidSessionsPlayed = PlayerPrefs.GetInt("ValidSessionsPlayed");
        }

        if (PlayerPrefs.HasKey("TotalTimePlayed")) {
            TotalTimePlayed = PlayerPrefs.GetInt("TotalTimePlayed");
        }

        StartCoroutine(FindGameManager());
    }

    private IEnumerator FindGameManager() {
        WaitForSeconds delay = new WaitForSeconds(1);
        while (gameManager == null) {
            gameManager = RAGameManager.FindInstance();
            yield return delay;
        }

        if (!isCurrentSessionValid) {
            ValidateCurrentSession();
        }

        // Time is written to PlayerPrefs only on wave wins and game ends; seconds counted after
        // the last save are not stored.
        gameManager.WaveWon += SaveTime;
        gameManager.GameFinished += SaveTime;
        StartCoroutine(TrackGameTime());
    }

    private void ValidateCurrentSession() {
        isCurrentSessionValid = true;
        ValidSessionsPlayed++;
        PlayerPrefs.SetInt("ValidSessionsPlayed", ValidSessionsPlayed);
    }

    private IEnumerator TrackGameTime() {
        WaitForSeconds delay = new WaitForSeconds(1);
        while (gameManager != null) {
            yield return delay;
            TotalTimePlayed++;
        }
        StartCoroutine(FindGameManager());
    }

    private void SaveTime(bool win) {
        SaveTime(0);
    }

    private void SaveTime(int i) {
        PlayerPrefs.SetInt("TotalTimePlayed", TotalTimePlayed);
    }
}
