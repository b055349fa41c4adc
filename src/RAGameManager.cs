using System;
using System.Collections;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public sealed class RAGameManager : MonoBehaviour {
    /// <summary>
    /// Responsible for finishing the game... when zombie lands
    /// </summary>
    private GameOverEvaluator goEvaluator;
    private FinalWaveController finalWaveController;

    [SerializeField]
    private MissionSelectionManager missionManager;
    private Func<IEnumerator> nightTickRoutine;
    [SerializeField]
    private float nightWaveTickInterval;
    [SerializeField]
    private SaveGameManager saveGameManager;
    [SerializeField]
    private RunPersistencyManager runPersistency;

    [SerializeField]
    private RunRater runRater;

    [SerializeField]
    private float timeUntilNight;

    private int nightTickIteration;

    public WaveEndCleanup WaveCleanup { get; private set; }

    public float TimeUntilNight {
        get => timeUntilNight;
        set => timeUntilNight = value;
    }

    public IWaveProgress DayProgress { get; private set; }

    public MissionSelectionManager MissionManager => missionManager;

    public WaveInfo WaveInfo { get; set; } = new WaveInfo();

    public IMission[] GetAvailableMissions() {
        return
            MissionManager.AvailableMissionsForWave(WaveInfo.WaveNumber)
                .Where(
                    // return all missions that are not locked in our are actual unlocked 
                    m => !(m is ILockableMission mission) || mission.Activatable
                ).ToArray();
    }

    /// <summary>
    /// initial game start
    /// </summary>
    public void InitialStartGame() {
        StartNextWave();
    }

    [Button]
    public void DebugIncreaseWaveNumber() {
        WaveInfo.WaveNumber++;
    }

    public void StartSpecificMission(IMission mission) {
        MissionManager.SelectedMission = mission;
        OnMissionSelected?.Invoke();
        MissionManager.SelectedMission.StartMission();
    }

    public void PrepareWave(int waveNum) {
        saveGameManager.Save();
        saveGameManager.Persist();
        BeginPrepareWave?.Invoke(waveNum);
    }

    public void StartWave(int waveNum) {
        nightTickIteration = 0;
        WaveInfo.WaveNumber = waveNum;

        if (finalWaveController.FinalWaveActivated) {
            DayProgress = new FinalWaveProgress();
        }
        else {
            DayProgress = new TimeBasedWaveProgress(timeUntilNight);
        }
        DayProgress.StartWaveProgress();

        WaveInfo.Start();
        BeforeWaveStart?.Invoke();
        WaveStarted?.Invoke(waveNum);
    }

    public void IncreaseWaveNum(int amount) {
        WaveInfo.WaveNumber += amount;
    }

    public void WinWave() {
        int currentWave = WaveInfo.WaveNumber;
        WaveWonBegin?.Invoke(currentWave);

        DayProgress.Cleanup();
        WaveInfo.Stop();
        // event before actual start to make it dependent to wave number not to session or similar
        WaveWon?.Invoke(currentWave);

        nightTickRoutine = null;
    }

    public void GameOver(bool won) {
        // radius controller kills leftover enemies
        // create last frame which kills leftovers
        WaveCleanup.SecureLiveGame(3f);
        WaveInfo.Stop();
        missionManager.SelectedMission = null;
        BeginGameFinished?.Invoke(won);
        GameFinished?.Invoke(won);

        saveGameManager.Save();
        runPersistency.Clear(saveGameManager.ES3File);
        saveGameManager.Persist();

        cleanupData();
    }

    private void cleanupData() {
        GameBalance.Instance.TemporaryBalance = new GameBalance.GameEconomyAmount();
    }

    public void StartNextWave() {
        // very primitiv control but well...
        PrepareWave(WaveInfo.WaveNumber + 1);
    }

    private void Awake() {
        missionManager.SelectedMission = null;
        WaveCleanup = new WaveEndCleanup();
        cleanupData();
        loadRunState();
        startRatableTracking();

        goEvaluator = new GameOverEvaluator();
        goEvaluator.SetSurvivorSpawner(GameObjectSingleton<SurvivorManager>.Instance);
        finalWaveController = GameObjectSingleton<FinalWaveController>.Instance;
    }

    private void startRatableTracking() {
        runRater.StopTracking();
        runRater.StartTracking();
    }

    private void loadRunState() {
        saveGameManager.Load();
        RunStateFactory.Instance.SetDifficulty(GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty);
    }

    /// <summary>
    /// Routine to raise the enemy spawn time
    /// </summary>
    /// <returns></returns>
    private IEnumerator nightTicks() {
        while (WaveInfo.IsWaveRunning) {
            nightTickIteration++;

            float tickInterval = nightWaveTickInterval;
            // from tick 20 increase faster
            if (nightTickIteration > 20) {
                tickInterval = Mathf.Lerp(nightWaveTickInterval, .5f, (nightTickIteration - 20) / 40f);
            }

            Debug.Log("Iteration :" + nightTickIteration + " Intervall :" + tickInterval);
            yield return new WaitForSeconds(tickInterval);
            NightDifficultyIncrease?.Invoke();
        }
    }

    public void ForceNightDifficultyIncrease() {
        NightDifficultyIncrease?.Invoke();
    }
       

    public event Action<int> WaveStarted;
    public event Action BeforeWaveStart;
    public event Action<int> WaveWonBegin;
    public event Action<int> WaveWon;
    /// <summary>
    /// <param name="won">true if won else false (lost)</param>
    /// </summary>
    public event Action<bool> BeginGameFinished;
    /// <summary>
    /// <param name="won">true if won else false (lost)</param>
    /// </summary>
    public event Action<bool> GameFinished;

    public event Action<int> BeginPrepareWave;

    public event Action OnMissionSelected;

    public event Action DangerTimeStarted;

    public event Action NightDifficultyIncrease;
    public event Action OnNewWaveTimeSet;

    /// <summary>
    /// Called when mission is finished!
    /// </summary>
    public event Action MissionFinished;

    public void MarkMissionFinished() {
        MissionFinished?.Invoke();

        saveGameManager.Save();
        saveGameManager.Persist();
    }

    public void MarkEventFinished() {
        RunStateFactory.Instance.HasEventChoice = false;
        MarkMissionFinished();
    }

    public static RAGameManager FindInstance()
    {
        return GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<RAGameManager>();
    }

    /// <summary>
    /// Determines whether the end of the wave has been reached (wave meaning the survivor truck is alive, as soon 
    /// the wave counter ticks)
    /// </summary>
    private void Update() {

        if (!WaveInfo.IsWaveRunning) {
            return;
        }

        if (goEvaluator.IsGameLost) {
            GameOver(false);
            return;
        }

        if (DayProgress is FinalWaveProgress || (!(DayProgress.Progress >= 1f) || nightTickRoutine != null))
            return;

        DangerTimeStarted?.Invoke();

        nightTickRoutine = nightTicks;
        StartCoroutine(nightTickRoutine());
    }

    /// <summary>
    /// Calling it during night changes the nights duration -> Listen to event OnNewWaveTimeSet and count the wave down new
    /// </summary>
    /// <param name="newTimeUntilNight"></param>
    public void ChangeNightTimer(float newTimeUntilNight)
    {
        DayProgress.Cleanup();
        DayProgress = new TimeBasedWaveProgress(newTimeUntilNight);
        DayProgress.StartWaveProgress();
        OnNewWaveTimeSet?.Invoke();
    }
}
