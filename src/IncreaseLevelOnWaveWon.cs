/*
 * Raises character levels when a wave is won. Start hooks WaveWon to the game manager and
 * OnArrivedAtBase to the survivor truck. WaveWon levels the chosen survivors and remembers them,
 * and when the truck arrives OnArrivedAtBase plays each remembered survivor's level-up effect and
 * clears them. The two serialized switches decide whether the highest, the lowest or both are
 * raised.
 */
using System.Linq;
using UnityEngine;

public class IncreaseLevelOnWaveWon : MonoBehaviour
{
    [SerializeField]
    private bool levelLowest = false;

    [SerializeField]
    private bool levelHighest = false;

    private RAGameManager gameManager;
    private CharacterBehaviour[] characters;

    private SurvivorTruck truck;
    /// <summary>
    /// Set by WaveWon and kept until the truck arrives, so the effect plays after the level has
    /// already changed.
    /// </summary>
    private CharacterBehaviour currentLowest;

    private CharacterBehaviour currentHighest;

    public bool LevelHighest
    {
        get => levelHighest;
        set => levelHighest = value;
    }

    public bool LevelLowest
    {
        get => levelLowest;
        set => levelLowest = value;
    }

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWonBegin += WaveWon;
        truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        truck.OnArrivedAtBase += OnArrivedAtBase;
    }

    private void OnArrivedAtBase()
    {
        if (currentLowest != null)
        {
            currentLowest.GetComponentInChildren<CharacterRank>().levelUpEffect();
        }

        if (currentHighest != null)
        {
            currentHighest.GetComponentInChildren<CharacterRank>().levelUpEffect();
        }

        currentHighest = null;
        currentLowest = null;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= WaveWon;
        }

        if (truck != null)
        {
            truck.OnArrivedAtBase -= OnArrivedAtBase;
        }
    }

    private void WaveWon(int wave)
    {
        if (!levelHighest && !levelLowest)
        {
            return;
        }

        characters = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam;
        // This is a lazy query that LastOrDefault and FirstOrDefault each run again, so the second
        // read sees the first increment. With one survivor at level 5 and both switches on, it
        // becomes 6 as highest and then 7 as lowest. Level 19 survivors are never picked. OrderBy
        // keeps ties in team order, so the last tied highest and the first tied lowest are chosen.
        var aliveCharacters = characters.OrderBy(t => t.Character.Stats.Level).Where(t => t.Character.Stats.Level != 19);
        if (levelHighest)
        {
            currentHighest = aliveCharacters.LastOrDefault();
            if (currentHighest != null)
            {
                currentHighest.Character.Stats.Level++;
            }
        }

        if (levelLowest)
        {
            currentLowest = aliveCharacters.FirstOrDefault();
            if (currentLowest != null)
            {
                currentLowest.Character.Stats.Level++;
            }
        }
    }
}
