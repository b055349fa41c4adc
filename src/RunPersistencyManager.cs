/*
 * Saves and restores the current run and acts as the parent of other persistency modules. Saving
 * is skipped in daily mode and in the tutorial. Otherwise the shared run state is filled with the
 * current difficulty, specialization, balances, map pieces and threat level, written to the file,
 * and then each sub-module saves. Loading first clears files older than a set version. It then
 * restores the run state when its characters are complete, falls back to a fresh default run
 * otherwise, applies the balances, and finally lets each sub-module load. Character skins are
 * looked up by id, with a non-special skin as the fallback.
 */
using ZENRIVAN.SaveX;
using RandomNumberGeneration;
using System.Linq;
using UnityEngine;

public class RunPersistencyManager : ScriptableObject, ISubPersistencyModule
{
    const string runStateKey = "runState";
    [SerializeField]
    AvailableCharacterSkins _skins;
    [SerializeField]
    DifficultyList difficultyList;
    [SerializeField]
    AbstractScriptableObjectList runSpecializationList;
    [SerializeField]
    ScriptableObject[] subPersisterProviders;
    [SerializeField]
    int clearWhenBelowVersion;
    /// <summary>
    /// Built lazily from subPersisterProviders on first use and cached afterwards.
    /// </summary>
    ISubPersistencyModule[] subPersisters;
    [SerializeField]
    MapPieceManager mapPieceManager;
    public AvailableCharacterSkins Skins
    {
        get {
            return _skins;
        }
        private set
        {
            _skins = value;
        }
    }

    public void Save(ES3File es3)
    {
        // In daily mode or the tutorial nothing is written at all, including the sub-modules.
        if (GameObjectSingleton<DailyModeController>.Instance.Active)
        {
            return;
        }
        if (GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            return;
        }
        resolveSubPersisters();
        var runState = RunStateFactory.Instance;
        injectDifficultyData(runState);
        injectSpecializationData(runState);
        injectGameBalanceData(runState);
        es3.Save(runStateKey, runState);
        if (subPersisters != null)
        {
            foreach (var subPersistencyModule in subPersisters)
            {
                subPersistencyModule.Save(es3);
            }
        }
    }

    void injectSpecializationData(RunState runState)
    {
        runState.SetRunSpecialization(GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization);
    }

    public void Load(ES3File es3, float loadedVersion, float currentVersion)
    {
        resolveSubPersisters();
        // Runs after resolveSubPersisters, so a clear caused by an old version reaches the
        // sub-modules as well. The run state key is then gone and the default branch is taken.
        checkDownwardsCompatibility(es3, loadedVersion);
        if (es3.KeyExists(runStateKey))
        {
            var loadedState = es3.Load<RunState>(runStateKey);
            // A run whose characters lack a representation or stats is discarded in favour of a
            // fresh default run.
            if (resolveCharacterReferences(loadedState))
            {
                reinitializeRandomGenerator(loadedState);
                restoreDifficulty(loadedState);
                restoreRunSpecialization(loadedState);
                RunStateFactory.InjectInstance(loadedState);
            }
            else
            {
                setupDefault();
            }
        }
        else
        {
            setupDefault();
        }
        // Runs for both branches, so a default run applies its own values, for example 10 food.
        restoreGameBalanceData(RunStateFactory.Instance);
        if (subPersisters != null)
        {
            foreach (var subPersistencyModule in subPersisters)
            {
                // Sub-modules load after the run state has been injected.
                subPersistencyModule.Load(es3, loadedVersion, currentVersion);
            }
        }
    }

    void setupDefault()
    {
        RunStateFactory.ResetInstance();
        if (GameObjectSingleton<DailyModeController>.Instance.Active)
        {
            // A daily run uses the daily seed so its random sequence follows that seed.
            RunStateFactory.Instance.__DebugChangeSeed(GameObjectSingleton<DailyModeController>.Instance.CurrentDailyModeInformation.seed);
        }
        RunStateFactory.Instance.FoodAmount = 10;
        RunStateFactory.Instance.DistributedFood = true;
    }

    void checkDownwardsCompatibility(ES3File es3, float loadedVersion)
    {
        // The threshold is an integer compared with the float version. For example, a threshold of
        // 3 clears a file saved as 2.5.
        if (loadedVersion < clearWhenBelowVersion)
        {
            // clear save file
            Clear(es3);
        }
    }

    void restoreRunSpecialization(RunState loadedState)
    {
        var runSpec = runSpecializationList.Objects<RunSpecialization>().FirstOrDefault(r => r.SpecializationId == loadedState.SpecializationId);
        GameObjectSingleton<RunSpecializationSelection>.Instance.ChangeSpecilization(runSpec);
    }

    public void Clear(ES3File es3)
    {
        es3.DeleteKey(runStateKey);
        if (subPersisters != null)
        {
            foreach (var subPersistencyModule in subPersisters)
            {
                subPersistencyModule.Clear(es3);
            }
        }
    }

    public void InitializeSkinLookup(AvailableCharacterSkins skins)
    {
        this.Skins = skins;
    }

    void resolveSubPersisters()
    {
        if (subPersisters == null && subPersisterProviders != null)
        {
            // Providers that do not implement the interface are dropped instead of failing.
            subPersisters = subPersisterProviders.Select(s => s as ISubPersistencyModule).Where(s => s != null).ToArray();
        }
    }

    public bool IsThereRunToContinue()
    {
        // Checks the version before looking for the key, so a save that is too old reports no run
        // to continue.
        var saveFile = (SaveFactory.SaveFile as ES3SaveFile).ES;
        checkDownwardsCompatibility(saveFile, SaveGameManager.CurrentSaveFileVersion(saveFile));
        return saveFile.KeyExists(runStateKey);
    }

    void injectGameBalanceData(RunState runState)
    {
        runState.FoundMapPieces = mapPieceManager.CurrentPieces;
        // The casts to int drop fractions, for example 12.7 parts are saved as 12.
        runState.Parts = (int)GameBalance.Instance.PartsBalance.Amount;
        runState.FoodAmount = (int)GameBalance.Instance.FoodBalance.Amount;
        if (GameObjectSingleton<ZombieThreatManager>.Instance != null)
        {
            runState.ThreatLevel = GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel;
        }
    }

    void restoreGameBalanceData(RunState loadedState)
    {
        // The balance is set by first subtracting its current amount and then adding the loaded
        // value. For example, 30 with a loaded 12 gives 30 - 30 + 12 = 12.
        GameBalance.Instance.PartsBalance.AddAmount(-GameBalance.Instance.PartsBalance.Amount);
        GameBalance.Instance.PartsBalance.AddAmount(loadedState.Parts);
        GameBalance.Instance.FoodBalance.AddAmount(-GameBalance.Instance.FoodBalance.Amount);
        GameBalance.Instance.FoodBalance.AddAmount(loadedState.FoodAmount);
        var threatManager = GameObjectSingleton<ZombieThreatManager>.Instance;
        if (threatManager != null)
        {
            threatManager.ZombieThreatLevel = loadedState.ThreatLevel;
        }
        mapPieceManager.CurrentPieces = loadedState.FoundMapPieces;
    }

    void injectDifficultyData(RunState runState)
    {
        runState.SetDifficulty(GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty);
    }

    void restoreDifficulty(RunState loadedState)
    {
        var difficulties = difficultyList.Objects<Difficulty>();
        var difficulty = difficulties.FirstOrDefault(d => d.DifficultyId == loadedState.DifficultyId);
        GameObjectSingleton<DifficultySelectionState>.Instance.ChangeDifficulty(difficulty);
    }

    void reinitializeRandomGenerator(RunState loadedState)
    {
        loadedState.PropagateRandomGenStates();
    }

    bool resolveCharacterReferences(RunState state)
    {
        var characters = state.Characters;
        // Any is only reached when the array is not null, and one incomplete character rejects the
        // whole state.
        if(characters == null || characters.Any(c => c.Representation == null || c.Stats == null))
        {
            return false;
        }
        ResolveCharacterSkins(characters);
        return true;
    }

    public void ResolveCharacterSkins(Character[] characters)
    {
        var lookup = Skins.Objects<CharacterSkinDefinition>();
        foreach (var character in characters)
        {
            var skinId = character.Representation.SkinId;
            var definition = lookup.FirstOrDefault(s => s.Id == skinId);
            // An unknown skin id falls back to the first skin that is not marked special.
            if (definition == null)
            {
                definition = lookup.FirstOrDefault(s => !s.IsSpecialSkin);
            }
            character.Representation.LoadSkin(definition);
        }
    }
}
