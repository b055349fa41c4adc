/*
 * Feeds survivors one food each after the truck reaches base and kills those left unfed.
 * CalculateSurvivors shuffles the alive team survivors into a per-wave order and predicts whether
 * anyone will starve. The distribution coroutine starts one second after arrival and walks that
 * same order, deducting food or dealing starvation damage. Afterwards dead characters are flagged
 * and the day's characters are recorded. The run then either ends in game over when nobody is
 * alive, or is marked as fed and saved. DistributedFood is cleared on each won wave, so the next
 * arrival feeds again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RandomNumberGeneration;
using Rewired;
using UnityEngine;
using UnityEngine.Playables;

public class FoodResourceEffect : MonoBehaviour
{
    /// <summary>
    /// The cost of feeding one survivor: one food.
    /// </summary>
    GameBalance.GameEconomyAmount foodPerCharacter = new GameBalance.GameEconomyAmount { Food = 1 };
    [SerializeField]
    private SaveGameManager saveManager;
    [SerializeField]
    private DayTrackingPersistency dayTrackingPersistency;

    RAGameManager gameManager;
    SurvivorTruck survivorTruck;
    List<CharacterBehaviour> characters;
    GUIStateManager guiStateManager;
    SurvivorManager survivorManager;

    bool survivorsScheduledToStarve = false;

    public bool SurvivorsScheduledToStarve { get => survivorsScheduledToStarve; }

    /// <summary>
    /// Holds the previous GUI state so that a change from Game to Title can be detected.
    /// </summary>
    GUIState oldState = GUIState.Title;
    public event Action<bool> OnFoodCalculated;
    public event Action OnBeforeFoodDistributed;
    public event Action<bool> OnFoodDistributed;

    private void Awake()
    {
        survivorTruck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        survivorTruck.OnArrivedAtBase += this.OnArrivedAtBase;
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWon += this.OnWaveWon;

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += this.OnStateChange;

        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        survivorManager.FinishedSpawning += this.OnSurvivorsSpawned;

        // Runs once with the current state so that oldState starts out in sync.
        OnStateChange(guiStateManager.CurrentState);
    }

    private void OnDestroy()
    {
        if (survivorTruck != null)
        {
            survivorTruck.OnArrivedAtBase -= this.OnArrivedAtBase;
        }
        if (gameManager != null)
        {
            gameManager.WaveWon -= this.OnWaveWon;
        }
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= this.OnStateChange;
        }
        if (survivorManager != null)
        {
            survivorManager.FinishedSpawning -= this.OnSurvivorsSpawned;
        }
    }

    private void OnSurvivorsSpawned(IEnumerable<CharacterBehaviour> spanedSurvivors)
    {
        // If this wave's food hasn't been distributed when survivors spawn, the order is computed
        // and distribution is scheduled. The handler then detaches, so it acts on the first spawn
        // only.
        if (!RunStateFactory.Instance.DistributedFood)
        {
            this.CalculateSurvivors();
            this.OnArrivedAtBase();
        }
        survivorManager.FinishedSpawning -= this.OnSurvivorsSpawned;
    }

    private void OnWaveWon(int obj)
    {
        RunStateFactory.Instance.DistributedFood = false;
    }

    private void OnStateChange(GUIState newState)
    {
        if (oldState == GUIState.Game && newState == GUIState.Title)
        {
            this.CalculateSurvivors();
        };
        oldState = newState;
    }

    private void CalculateSurvivors()
    {
        List<CharacterBehaviour> chars = new List<CharacterBehaviour>(GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam);

        // Seeding with the run seed plus the wave number makes the order repeat for the same run
        // and wave.
        RandomNumberGeneration.Random random = new RandomNumberGeneration.Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + gameManager.WaveInfo.WaveNumber);
        characters = chars.OrderBy(t => random.Next(100)).ToList();

        survivorsScheduledToStarve = false;
        float foodAmount = GameBalance.Instance.FoodBalance.Amount;
        foreach (CharacterBehaviour item in characters)
        {
            // Food is tracked in a local copy here, so the live balance is untouched. The flag is
            // set once the remaining amount is judged insufficient for a survivor.
            if (!GameBalance.SufficientFood(foodAmount, this.foodPerCharacter))
            {
                survivorsScheduledToStarve = true;
            }
            else
            {
                foodAmount -= this.foodPerCharacter.Food;
            }
        }

        OnFoodCalculated?.Invoke(survivorsScheduledToStarve);
    }

    private void OnArrivedAtBase()
    {
        // The distribution starts one second of game time later.
        DOVirtual.DelayedCall(1, () => PerformFoodDistribution(), false);
    }

    private void PerformFoodDistribution()
    {
        StartCoroutine(this.DistributionRoutine());
    }

    private IEnumerator DistributionRoutine()
    {
        bool characterDied = false;
        WaitForSeconds feedingWaitDelay = new WaitForSeconds(0.2f);
        WaitForSeconds StarvedWaitDelay = new WaitForSeconds(0.5f);

        OnBeforeFoodDistributed?.Invoke();

        // characters is filled by CalculateSurvivors, so that call must have run before
        // distribution.
        foreach (CharacterBehaviour character in characters)
        {
            // Here the live balance is checked and reduced per survivor, so the outcome follows
            // the actual food rather than the earlier prediction.
            if (!GameBalance.Instance.SufficientFood(this.foodPerCharacter))
            {
                StarvedWorldSpaceFeedback.Instance.ShowEmission(character.transform.position);
                character.DealDamage(new Damage() { damage = 1000000f, damageType = DamageType.Starvation });
                characterDied = true;
                yield return StarvedWaitDelay;
            }
            else
            {
                GameBalance.Instance.FoodBalance.AddAmount(-this.foodPerCharacter.Food);
                GameObjectSingleton<GameBalanceTempToPermTransition>.Instance.TransferOneFoodToSurvivor(character.transform);
                yield return feedingWaitDelay;
            }
        }
        this.gameManager.WaveCleanup.FlagDeadCharacters();
        // The wave number minus one is recorded as the day.
        dayTrackingPersistency.AddCharactersForDay(gameManager.WaveInfo.WaveNumber - 1, RunStateFactory.Instance.Characters);
        // Waits one frame after flagging deaths before notifying listeners.
        yield return null;
        OnFoodDistributed?.Invoke(characterDied);
        FinishDistributing();
    }

    private void FinishDistributing()
    {
        survivorsScheduledToStarve = false;
        // With nobody alive the run ends. Otherwise food counts as distributed and the game is
        // saved and persisted.
        if (GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length == 0)
        {
            this.gameManager.GameOver(false);
        }
        else
        {
            RunStateFactory.Instance.DistributedFood = true;
            this.saveManager.Save();
            this.saveManager.Persist();
        }
    }
}
