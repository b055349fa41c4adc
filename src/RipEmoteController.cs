/*
 * Plays a forced Rip emote on one surviving team member when survivors were lost during a wave.
 * WaveStarted records the team size. When the truck arrives at base with fewer alive survivors, a
 * random survivor is chosen. When the truck later shows that survivor's transform, its
 * EmoteController displays the emote and the choice is cleared.
 */
using System.Linq;
using UnityEngine;

public class RipEmoteController : MonoBehaviour
{

    #region Methods

    private void Start()
    {
        gameManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<RAGameManager>();
        gameManager.WaveStarted += WaveStarted;

        survivorSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorManager>();
        survivorTruck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        // Two truck events split the work: arrival decides who reacts, and the character-shown
        // event decides when the emote plays.
        survivorTruck.OnCharacterShown += OnCharacterShown;
        survivorTruck.OnArrivedAtBase += OnArrivedAtBase;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= WaveStarted;
        }
        if (survivorTruck != null)
        {
            survivorTruck.OnCharacterShown -= OnCharacterShown;
            survivorTruck.OnArrivedAtBase -= OnArrivedAtBase;
        }
    }

    private void WaveStarted(int waveNumber)
    {
        // The count is taken at wave start, so OnArrivedAtBase can tell whether anyone died since.
        survivorStartCount = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length;
    }

    private void OnArrivedAtBase()
    {
        if (GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length < survivorStartCount)
        {
            AssignEmoteToRandomSurvivor();
        }
    }

    private void AssignEmoteToRandomSurvivor()
    {
        var survivors = survivorSpawner.AliveSurvivorsInTeam.ToList();
        if (survivors.Count == 0)
        {
            return;
        }
        // Integer Random.Range excludes the upper bound, so any index from 0 to Count minus 1 can
        // come up.
        CharacterBehaviour randomSurvivor = survivors[Random.Range(0, survivors.Count)];
        survivorTodisplayEmote = randomSurvivor;
    }

    private void OnCharacterShown(Transform charTransform)
    {
        if (survivorTodisplayEmote == null)
        {
            return;
        }
        // Characters shown other than the chosen one are ignored, and the choice stays until that
        // one is shown.
        if (survivorTodisplayEmote.transform != charTransform)
        {
            return;
        }
        // Forcing the emote keeps the global emote cooldown from suppressing it.
        survivorTodisplayEmote.GetComponentInChildren<EmoteController>().TryToDisplayEmote(Emote.Rip, true);
        survivorTodisplayEmote = null;
    }

    #endregion Methods

    #region Fields

    private RAGameManager gameManager;

    private SurvivorManager survivorSpawner;

    private int survivorStartCount;

    private CharacterBehaviour survivorTodisplayEmote;

    private SurvivorTruck survivorTruck;

    #endregion Fields
}
