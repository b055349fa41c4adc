/*
 * Unlocks once at least minimumSurvivorsNeeded alive team survivors hold a weapon of targetRarity
 * at the same time. The team is read from SurvivorManager whenever spawning finishes or the GUI
 * state changes. Only while the state is GAMEPLAY does it subscribe to each survivor's
 * WeaponChanged event and replay the currently equipped weapon. OnWeaponChanged keeps
 * survivorsWithTargetRarity matched to the weapons held right now, so unequipping a matching
 * weapon lowers the count. ForgetAllSurvivors runs before each resubscribe, so a survivor never
 * gets a second handler.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class EquipTeamWithRarityAchievement : AbstractAchievement
{
    [SerializeField]
    private int minimumSurvivorsNeeded;
    [SerializeField]
    private Rarity targetRarity;
    private List<CharacterBehaviour> charBevs;
    private List<Character> survivors;
    private SurvivorManager survivorManager;
    private GUIStateManager guiStateManager;

    /// <summary>
    /// Survivors whose latest reported weapon has targetRarity; entries are added and removed as
    /// weapons change and are never duplicated.
    /// </summary>
    private readonly List<Character> survivorsWithTargetRarity = new List<Character>();

    protected override void OnEnable()
    {
        base.OnEnable();

        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        survivorManager.FinishedSpawning += OnSurvivorsSpawned;

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;

        // Runs the spawn handler once right away, so a team that spawned before this component was
        // enabled is still evaluated.
        OnSurvivorsSpawned(survivorManager.AliveSurvivorsInTeam);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ForgetAllSurvivors();

        if (survivorManager != null)
        {
            survivorManager.FinishedSpawning -= OnSurvivorsSpawned;
        }

        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    private void OnSurvivorsSpawned(IEnumerable<CharacterBehaviour> spawnedCharacters)
    {
        // The spawned list is not used; the team is re-read through OnStateChange under the
        // current GUI state.
        OnStateChange(guiStateManager.CurrentState);
    }

    private void OnStateChange(GUIState state)
    {
        // Drops handlers from the previous survivor list first, so leaving GAMEPLAY stops tracking
        // and returning to it doesn't subscribe twice.
        ForgetAllSurvivors();
        
        if (state == GUIState.GAMEPLAY)
        {
            survivorsWithTargetRarity.Clear();
            survivors = survivorManager.AliveSurvivorsInTeam.Select(t => t.Character).ToList();
            foreach (var survivor in survivors)
            {
                survivor.Stats.WeaponChanged += OnWeaponChanged;
                // Replays the weapon already equipped, so existing equipment counts without
                // waiting for a change.
                OnWeaponChanged(survivor.Stats.WeaponItemSlot);
            }
        }
    }

    private void ForgetAllSurvivors()
    {
        if (survivors ==  null)
        {
            return;
        }
        
        foreach (var survivor in survivors)
        {
            if (survivor != null)
            {
                survivor.Stats.WeaponChanged -= OnWeaponChanged;
            }
        }
    }

    private void OnWeaponChanged(WeaponInstance weapon)
    {
        if (weapon == null)
        {
            return;
        }

        if (weapon.Character== null)
        {
            return;
        }

        var survivor = weapon.Character.Character;
        // Example: a survivor switching from a matching weapon to a non-matching one takes the
        // second branch and is removed, lowering the count by one.
        if (weapon.WeaponType.Rarity == targetRarity && !survivorsWithTargetRarity.Contains(survivor))
        {
            survivorsWithTargetRarity.Add(survivor);
        }
        else if (weapon.WeaponType.Rarity != targetRarity && survivorsWithTargetRarity.Contains(survivor))
        {
            survivorsWithTargetRarity.Remove(survivor);
        }

        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        if (survivorsWithTargetRarity.Count >= minimumSurvivorsNeeded)
        {
            Unlocked = true;
        }
    }
}
