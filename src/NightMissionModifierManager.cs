/*
 * Lists the selected night mission's modifiers as MissionModifierDisplay rows, and enables the
 * next button only when every modifier can start and at least one character is assigned. A new
 * mission rebuilds the rows. A character count change checks each modifier's CanStartMission again
 * and updates its cross.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NightMissionModifierManager : MonoBehaviour
{
    /// <summary>
    /// Maps each modifier to its row so status updates can find the right display; it is cleared
    /// together with the rows.
    /// </summary>
    readonly Dictionary<AbstractNightMissionModifier, MissionModifierDisplay> SpawnedModifiersDict = new Dictionary<AbstractNightMissionModifier, MissionModifierDisplay>();

    private bool allReady;

    [SerializeField]
    private Transform container;

    [SerializeField]
    private MissionModifierDisplay displayPrefab;

    [SerializeField]
    private Button missionPreperationNextButton;

    private NightMissionSender nightMissionSender;

    private void Start()
    {
        nightMissionSender = FindObjectOfType<NightMissionSender>();
        nightMissionSender.OnCharacterCountUpdated += OnCharacterCountUpdated;
        nightMissionSender.OnNewMissionSelected += OnNewMissionSelected;
        // With no mission selected yet, this first call returns early and leaves the button as set
        // up in the scene.
        OnCharacterCountUpdated(0);
    }

    private void OnDestroy()
    {
        if (nightMissionSender != null)
        {
            nightMissionSender.OnCharacterCountUpdated -= OnCharacterCountUpdated;
            nightMissionSender.OnNewMissionSelected -= OnNewMissionSelected;
        }
    }

    private void OnNewMissionSelected(NightMission mission)
    {
        SpawnedModifiersDict.Clear();
        // Destroy takes effect at the end of the frame, so the old rows are still children while
        // this loop runs and while the new rows are added.
        foreach (Transform t in container)
        {
            Destroy(t.gameObject);
        }

        if (mission == null)
            return;

        foreach (AbstractNightMissionModifier modifier in mission.GeneratedModifiers)
        {
            AddModifierDisplay(modifier);
        }
    }

    private void OnCharacterCountUpdated(int count)
    {
        // The readiness result comes from the selected mission's modifiers and AssignedCharacters,
        // and the loop never stops early, so every row's cross gets updated.
        NightMission mission = nightMissionSender.SelectedMission;
        if (mission == null)
        {
            return;
        }
        allReady = true;
        foreach (AbstractNightMissionModifier modifier in mission.GeneratedModifiers)
        {
            if (!modifier.CanStartMission)
            {
                allReady = false;
            }
            
            CheckModifierStatus(modifier);
        }
        SetMissionAvailable(allReady && mission.AssignedCharacters.Count > 0);
    }

    private void SetMissionAvailable(bool state)
    {
        missionPreperationNextButton.interactable = state;
    }

    void AddModifierDisplay(AbstractNightMissionModifier modifier)
    {
        MissionModifierDisplay spawnedModifier = Instantiate(displayPrefab);
        // Scale is forced to one after parenting, because SetParent keeps world position and may
        // change the row's scale.
        spawnedModifier.transform.SetParent(container);
        spawnedModifier.transform.localScale = Vector3.one;
        spawnedModifier.SetInfo(modifier.GetInfo);
        spawnedModifier.SetIcon(modifier.Icon);
        // Dictionary.Add throws if the same modifier appears twice in GeneratedModifiers.
        SpawnedModifiersDict.Add(modifier, spawnedModifier);
    }

    void CheckModifierStatus(AbstractNightMissionModifier modifier)
    {
        // Modifiers that have no row are skipped.
        if (SpawnedModifiersDict.TryGetValue(modifier, out MissionModifierDisplay display))
        {
            display.SetCross(!modifier.CanStartMission);
        }
    }
}
