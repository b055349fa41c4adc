/*
 * Night mission asset that holds designer-set data (wave range, star difficulty, name, icon,
 * reward bundles, weight and XP percentage) plus runtime state such as assigned characters, days
 * remaining and the current modifier list. RegenerateModifiers builds GeneratedModifiers from the
 * permanent modifiers plus a random pick from the modifier groups. ApplyModifiers and
 * RevertModifiers then run each modifier's hooks and record the result in ModifiersEnabled, so
 * they expect RegenerateModifiers to have filled the list first.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Nightmissions/Mission")]
public class NightMission : ScriptableObject {

    [HeaderAttribute("Wave Details")]
    [SerializeField]
    private int minWave = 0;
    [SerializeField]
    private int maxWave;

    [HeaderAttribute("Difficulty")]
    [SerializeField]
    private int starDifficulty = 1;

    public int MinWave {
        get {
            return minWave;
        }
    }
    public int MaxWave {
        get {
            return maxWave;
        }
    }

    /// <summary>
    /// Maps stars to a difficulty value, e.g. 4 stars gives 9 and 10 stars gives 35; any value
    /// outside 1 to 10 falls back to 1.
    /// </summary>
    public int Difficulty => starDifficulty switch {
        1 => 1,
        2 => 3,
        3 => 6,
        4 => 9,
        5 => 12,
        6 => 16,
        7 => 21,
        8 => 26,
        9 => 30,
        10 => 35,
        _ => 1
    };

    public int StarDifficulty => starDifficulty;

    [SerializeField]
    private string missionName;
    public string MissionName {
        get {
            return Loca.Get(missionName);
        }
    }

    [SerializeField]
    private Sprite icon;
    public Sprite Icon {
        get {
            return icon;
        }
    }

    [SerializeField]
    private ZENRIVAN.Games.CrateSystem.LootCrateType.WeightedRewardBundleDefinition[] possibleRewardCombinations;
    public ZENRIVAN.Games.CrateSystem.LootCrateType.WeightedRewardBundleDefinition[] PossibleRewardCombinations {
        get {
            return possibleRewardCombinations;
        } }
    [SerializeField]
    private int weight;
    public int Weight {
        get {
            return weight;
        }
    }

    /// <summary>
    /// This field is not serialized, so the list starts empty and is filled at runtime; the setter
    /// replaces the list itself.
    /// </summary>
    private List<CharacterBehaviour> assignedCharacters = new List<CharacterBehaviour>();
    public List<CharacterBehaviour> AssignedCharacters {
        get {
            return assignedCharacters;
        }
        set {
            assignedCharacters = value;
        }
    }

    [SerializeField]
    private List<AbstractNightMissionModifier> permanentModifiers;

    /// <summary>
    /// Each group holds alternatives, and RegenerateModifiers takes at most one modifier from each
    /// group.
    /// </summary>
    [Serializable]
    private class ModifierGroup {
        public List<AbstractNightMissionModifier> modifiers;
    }

    [SerializeField]
    private List<ModifierGroup> possibleModifierGroups;

    public int DaysRemaining { get; set; }
    public bool ModifiersEnabled { get; set; }
    public List<AbstractNightMissionModifier> PermanentModifiers {
        get {
            return permanentModifiers;
        }
    }
    public List<AbstractNightMissionModifier> GeneratedModifiers { get; set; }

    [SerializeField]
    private float percentageXP;
    public float PercentageXP {
        get { return percentageXP; }
        set { percentageXP = value; }
    }

    public void RegenerateModifiers() {
        // Runtime state is reset before rebuilding, so a regenerated mission starts with its
        // modifiers not applied.
        DaysRemaining = 0;
        ModifiersEnabled = false;

        // The list is created on first use and cleared afterwards, so anyone holding it keeps the
        // same instance.
        if (GeneratedModifiers == null) {
            GeneratedModifiers = new List<AbstractNightMissionModifier>();
        } else {
            GeneratedModifiers.Clear();
        }
        foreach (var item in permanentModifiers)
            GeneratedModifiers.Add(item);

        // Without groups, only the permanent modifiers remain.
        if (possibleModifierGroups == null)
            return;

        if (possibleModifierGroups.Count == 0)
            return;
        // A copy is used so that removing picked groups leaves the serialized list intact.
        var possibleGroups = new List<ModifierGroup>();
        foreach (var group in possibleModifierGroups)
            possibleGroups.Add(group);

        // Up to three rounds run, each stopping with a 50% chance: no extra modifier half the
        // time, one a quarter of the time, two and three an eighth each, and fewer if groups run
        // out.
        for (int i = 0; i < 3; i++) {
            if (UnityEngine.Random.value >= 0.5f || possibleGroups.Count == 0)
                break;
            var selectedGroup = possibleGroups[UnityEngine.Random.Range(0, possibleGroups.Count)];
            var randomModifier = selectedGroup.modifiers[UnityEngine.Random.Range(0, selectedGroup.modifiers.Count)];
            GeneratedModifiers.Add(randomModifier);
            // The used group is dropped, so two picks never come from the same group.
            possibleGroups.Remove(selectedGroup);
        }
    }

    public void ApplyModifiers() {
        foreach (var item in GeneratedModifiers) {
            item.ApplyModifier();
        }
        ModifiersEnabled = true;
    }

    public void RevertModifiers() {
        foreach (var item in GeneratedModifiers) {
            item.RevertModifier();
        }
        ModifiersEnabled = false;
    }

}
