/*
 * On each won wave, makes one random roll against Chance and, on success, raises the weapon level
 * of every alive team survivor that holds a weapon.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SocialPlatforms;

public class IncreaseWeaponLevelOnWaveWon : MonoBehaviour
{
    [SerializeField]
    private float chance = 0;
    
    private RAGameManager gameManager;
    private CharacterBehaviour[] characters;
    private WeaponInstance[] survivorWeapons;

    public float Chance
    {
        get => chance;
        set => chance = value;
    }

    private SurvivorTruck truck;

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWonBegin += WaveWon;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= WaveWon;
        }
    }

    private void WaveWon(int wave)
    {
        // There is one roll for the whole team. With Chance 0.25, a roll of 0.3 skips and 0.2
        // passes, and a Chance of 1 or more always passes.
        if (Random.Range(0f, 1f) > Chance)
        {
            return;
        }

        survivorWeapons = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam
            .Select(t => t.Character.Stats.WeaponItemSlot)
            .ToArray();
        foreach (var w in survivorWeapons)
        {
            // WeaponItemSlot is null for a survivor without a weapon.
            if (w != null)
            {
                w.Level++;
            }
        }
    }
}
