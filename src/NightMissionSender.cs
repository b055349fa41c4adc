/*
 * Runs night missions between waves. After each won wave it offers a weighted random set of
 * missions and lists the scene's characters, and the player assigns characters to the selected
 * mission. SendToMission rolls the outcome up front; when the mission's days run out,
 * CheckSelected applies damage or experience and FinalizeMission pays a reward and clears the
 * selection. NightMissionGUI reads this state and shows the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NightMissionSender : MonoBehaviour
{
    private List<CharacterBehaviour> availableCharacters = new List<CharacterBehaviour>();
    private int currentWave;
    private RAGameManager gameManager;
    private NightMissionGUI gUI;
    [SerializeField] private int numberOfMissions;
    private bool payOutLoot;
    [SerializeField] private NightMission[] possibleMissions;
    /// <summary>
    /// Result of the last CalculateSuccess roll, read by CheckSelected.
    /// </summary>
    public bool sucess;
    public int NumberOfMissions => numberOfMissions;

    public NightMission[] AvailableMissions { get; private set; }

    public NightMission SelectedMission { get; set; }

    public List<CharacterBehaviour> AvailableCharacters
    {
        get => availableCharacters;
        set => availableCharacters = value;
    }

    public float SucessProbability { get; set; }
    public bool ActiveMission { get; set; }
    public event Action<NightMission> OnNewMissionSelected;
    public event Action<int> OnCharacterCountUpdated;
    public event Action<int> OnDaysRemainingUpdated;
    public event Action<bool> OnMissionCompleted;

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWonBegin += OnWaveCompleted;
        gUI = FindObjectOfType<NightMissionGUI>();
    }

    private void OnWaveCompleted(int wave)
    {
        currentWave = wave;
        if (SelectedMission != null)
        {
            // A selected mission counts down one day per won wave; while days remain the method
            // stops here, so missions are neither refreshed nor resolved.
            SelectedMission.DaysRemaining--;
            OnDaysRemainingUpdated?.Invoke(SelectedMission.DaysRemaining);
            if (SelectedMission.DaysRemaining > 0)
                return;
            SelectedMission.RevertModifiers();
        }

        getAvailableMissions();
        getAvailableCharacters();
        CheckSelected();
        foreach (var t in possibleMissions)
            t.RegenerateModifiers();
    }

    private void getAvailableCharacters()
    {
        availableCharacters.Clear();
        availableCharacters.AddRange(FindObjectsOfType<CharacterBehaviour>());
    }

    public void CancelMission()
    {
        SelectMission(null);
    }

    public void SelectMission(NightMission myMission)
    {
        SelectedMission = myMission;
        ClearCharacters();
        if (myMission != null)
        {
            getAvailableCharacters();
        }

        OnNewMissionSelected?.Invoke(SelectedMission);
        OnCharacterCountUpdated?.Invoke(0);
    }

    public void ForceMission(NightMission myMission)
    {
        myMission.RegenerateModifiers();
        SelectMission(myMission);
    }

    private void getAvailableMissions()
    {
        var weightedList = new List<NightMission>();
        var currentMissions = possibleMissions
            .Where(t => currentWave >= t.MinWave && currentWave <= t.MaxWave).ToList();
        // A mission appears Weight times in the pool, so with weights A=3 and B=1 the first pick
        // is A three times in four; weight 0 is never offered.
        foreach (var item in currentMissions)
            for (var i = 0; i < item.Weight; i++)
                weightedList.Add(item);
        var tempAvailableMissionsList = new List<NightMission>();
        for (var i = 0; i < numberOfMissions; i++)
        {
            if (weightedList.Count == 0)
                break;
            var randNumber = UnityEngine.Random.Range(0, weightedList.Count);
            var pickedMission = weightedList[randNumber];
            tempAvailableMissionsList.Add(pickedMission);
            // All copies of a pick are removed, so each mission is offered at most once, and fewer
            // than numberOfMissions appear when the pool runs out.
            weightedList.RemoveAll(e => e == pickedMission);
        }

        AvailableMissions = tempAvailableMissionsList.ToArray();
    }

    public void AddCharacter(CharacterBehaviour character)
    {
        // Assignment is refused while one character or fewer is available, so this method never
        // takes the last available character.
        if (availableCharacters.Count > 1)
        {
            AvailableCharacters.Remove(character);
            SelectedMission.AssignedCharacters.Add(character);
            calculateProbability();
            OnCharacterCountUpdated?.Invoke(SelectedMission.AssignedCharacters.Count);
        }
    }

    private void calculateProbability()
    {
        var totalLevel = 0;
        if (SelectedMission.AssignedCharacters.Count != 0)
        {
            foreach (var character in SelectedMission.AssignedCharacters)
                totalLevel += character.Character.Stats.Level + 1;
            // Each character adds level plus one: levels 2 and 4 give 8, and difficulty 20 gives
            // 800 / 20 = 40, clamped to 0..100.
            SucessProbability = Mathf.Clamp(100 * totalLevel / SelectedMission.Difficulty, 0, 100);
        }
        else
        {
            SucessProbability = 0.0f;
        }
    }

    public void RemoveCharacter(CharacterBehaviour character)
    {
        SelectedMission.AssignedCharacters.Remove(character);
        AvailableCharacters.Add(character);
        calculateProbability();
        OnCharacterCountUpdated?.Invoke(SelectedMission.AssignedCharacters.Count);
    }

    public void ClearCharacters()
    {
        foreach (var missionType in possibleMissions)
            missionType.AssignedCharacters.Clear();
    }

    public void CalculateSuccess()
    {
        var value = UnityEngine.Random.Range(0.0f, 100.0f);
        // Unity's float Range includes both ends, so a probability of 100 always succeeds.
        sucess = value <= SucessProbability;
    }

    public void CheckSelected()
    {
        if (SelectedMission == null)
            return;
        // Remembers the outcome for FinalizeMission, which pays the reward only on success.
        payOutLoot = sucess;
        OnMissionCompleted?.Invoke(sucess);

        foreach (var character in SelectedMission.AssignedCharacters)
        {
            character.Character.Stats.IsInMission = false;
            character.gameObject.SetActive(true);
            if (!sucess)
            {
                // Failure deals 10 damage per star of difficulty.
                character.DealDamage(new Damage {damage = 10 * SelectedMission.StarDifficulty});
            }
            else
            {
                var component = character.GetComponentInChildren<CharacterRank>();
                // Success grants a share of the XP needed for the next level, truncated: 200
                // required at 0.25 gives 50.
                var requiredXPGain = character.Character.Stats.RequiredExperienceForNextLevel *
                                     SelectedMission.PercentageXP;
                component.RewardXP((int) requiredXPGain);
            }
        }

        gUI.ShowNotification(sucess);
    }

    public void SendToMission(int i = 0)
    {
        if (SelectedMission != null && SelectedMission.AssignedCharacters.Count >= 1)
        {
            // A second send while one is running is ignored.
            if (ActiveMission)
            {
                return;
            }

            CalculateSuccess();

            foreach (var character in SelectedMission.AssignedCharacters)
                character.Character.Stats.IsInMission = true;
            ActiveMission = true;
            
            // Modifiers are applied at most once per mission, checked through ModifiersEnabled.
            if (!SelectedMission.ModifiersEnabled)
            {
                SelectedMission.ApplyModifiers();
            }
        }
    }

    public void FinalizeMission()
    {
        if (payOutLoot && SelectedMission.PossibleRewardCombinations.Length > 0)
        {
            var rewardDefinitions = SelectedMission.PossibleRewardCombinations.SelectMany(r =>
                Enumerable.Repeat(r.BundleDefinition, r.Weight)).ToArray();
            var reward = RewardBundle.CreateFromDefintion(rewardDefinitions[
                UnityEngine.Random.Range(0, rewardDefinitions.Length)]);
            GameObjectSingleton<RewardRedeemerController>.Instance.RedeemBundle(reward, null);
        }

        payOutLoot = false;
        ActiveMission = false;
        // Deselecting also clears assigned characters and notifies listeners with a null mission
        // and a count of 0.
        SelectMission(null);
    }
}
