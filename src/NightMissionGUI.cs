/*
 * Drives the night mission panels: selection, preparation and result notification are each opened
 * and closed through the same "open" Animator bool. All content comes from the scene's
 * NightMissionSender, found in Start, whose mission-selected event toggles the Next button. Each
 * panel rebuilds its content by destroying the children of a container and instantiating prefabs:
 * mission buttons for missions, character buttons for available and assigned characters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NightMissionGUI : MonoBehaviour
{
    private const string missionSuccess = "night_missions/success";
    private const string missionFailure = "night_missions/failure";
    /// <summary>
    /// Hashed once so every SetBool call reuses the same id.
    /// </summary>
    private readonly int containerActiveId = Animator.StringToHash("open");
#pragma warning disable 0649

    [SerializeField] private Transform availableCharactersTarget;
    [SerializeField] private GameObject characterButtonPrefab;
    [SerializeField] private Color failureColor;
    [SerializeField] private Animator missionNotification;
    [SerializeField] private Transform missionNotificationPanelContainer;
    [SerializeField] private Text missionNotificationStatus;
    [SerializeField] private Animator missionPreperation;
    [SerializeField] private Animator missionSelection;
    [SerializeField] private Button missionSelectionNextButton;
    [SerializeField] private ScrollRect missionSelectionScrollRect;
    [SerializeField] private GameObject nightMissionButtonPrefab;
    [SerializeField] private Transform nightMissionsButtonTarget;
    [SerializeField] private Text probabilityText;
    [SerializeField] private Transform selectedCharactersTarget;
    [SerializeField] private Transform selectedMissionTarget;
    [SerializeField] private Color successColor;
    [SerializeField] private ToggleGroup toggleGroup;

#pragma warning restore 0649
    private NightMissionSender missionSender;

    private void Start()
    {
        missionSender = FindObjectOfType<NightMissionSender>();
        missionSender.OnNewMissionSelected += OnNewMissionSelected;
        // Selection starts closed, and both panel objects are then activated so their Animators
        // alone decide visibility.
        HideNightMissionSelection();
        missionSelection.gameObject.SetActive(true);
        missionPreperation.gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        if (missionSender != null)
        {
            missionSender.OnNewMissionSelected -= OnNewMissionSelected;
        }
    }

    private void OnNewMissionSelected(NightMission mission)
    {
        missionSelectionNextButton.interactable = mission != null;
    }

    public void ShowNotification(bool success)
    {
        // Only shown while a mission is active; otherwise the call does nothing.
        if (missionSender.ActiveMission)
        {
            missionNotification.SetBool(containerActiveId, true);
            clearTarget(missionNotificationPanelContainer);
            var instance = Instantiate(nightMissionButtonPrefab, missionNotificationPanelContainer);
            instance.transform.localScale = Vector3.one;
            instance.GetComponent<NightMissionButton>().SetupNightMissionButton(missionSender.SelectedMission, false);
            // Status text and colour follow the result passed in, not the sender's own flag.
            missionNotificationStatus.text = Loca.Get(success ? missionSuccess : missionFailure);
            missionNotificationStatus.color = success ? successColor : failureColor;
        }
    }

    public void HideNotification()
    {
        missionNotification.SetBool(containerActiveId, false);
    }

    private void getNewMissions()
    {
        clearTarget(nightMissionsButtonTarget);
        Debug.Log(missionSender);
        // One button per available mission, all sharing one ToggleGroup so choosing one switches
        // the others off.
        foreach (var nightMission in missionSender.AvailableMissions)
        {
            var missionButton =
                Instantiate(nightMissionButtonPrefab, nightMissionsButtonTarget).GetComponent<NightMissionButton>();
            missionButton.SetupNightMissionButton(nightMission, true);
            missionButton.AssignToggleGroup(toggleGroup);
        }
    }

    public void UpdateProbability()
    {
        DisplayProbability(missionSender.SucessProbability);
    }

    public void DisplayProbability(float chance)
    {
        // No rounding: 42.5 shows as "42.5%".
        probabilityText.text = $"{chance}%";
    }

    public void UpdateCharacters()
    {
        clearTarget(availableCharactersTarget);
        clearTarget(selectedCharactersTarget);
        // Both lists are sorted by ascending level; SelectedMission must be set, since its
        // assigned characters are read.
        foreach (var character in missionSender.AvailableCharacters.OrderBy(t => t.Character.Stats.Level))
            setupButton(character, availableCharactersTarget);
        foreach (var character in missionSender.SelectedMission.AssignedCharacters.OrderBy(t => t.Character.Stats.Level))
            setupButton(character, selectedCharactersTarget);
    }

    private void clearTarget(Transform target)
    {
        // Destroy takes effect at the end of the frame, so old children still exist until then.
        foreach (Transform child in target) Destroy(child.gameObject);
    }

    private void setupButton(CharacterBehaviour character, Transform target)
    {
        Instantiate(characterButtonPrefab, target)
            .GetComponent<CharacterSelectionButton>()
            .SetupButton(character);
    }

    public void SetupSelectedMission()
    {
        clearTarget(selectedMissionTarget);
        var instance = Instantiate(nightMissionButtonPrefab, selectedMissionTarget);
        instance.transform.localScale = Vector3.one;
        instance.GetComponent<NightMissionButton>().SetupNightMissionButton(missionSender.SelectedMission, false);
    }

    public void showNightMissionSelection()
    {
        // Cancelling first drops any selection and its assigned characters, which also disables
        // the Next button through the selection event.
        missionSender.CancelMission();
        missionSelection.SetBool(containerActiveId, true);
        getNewMissions();
        // Clears toggles left from a previous opening, with change notifications sent.
        toggleGroup.SetAllTogglesOff(true);
        ResetScrollrect(missionSelectionScrollRect);
    }

    public void CancelNightMissionSelection()
    {
        HideNightMissionSelection();
    }

    public void HideNightMissionSelection()
    {
        missionSelection.SetBool(containerActiveId, false);
    }

    public void showNightMissionPrep()
    {
        missionPreperation.SetBool(containerActiveId, true);
        UpdateCharacters();
        SetupSelectedMission();
        // Shows 0% rather than reading the sender's probability.
        DisplayProbability(0f);
    }

    public void HideNightMissionPrep()
    {
        missionPreperation.SetBool(containerActiveId, false);
    }

    private void ResetScrollrect(ScrollRect rect)
    {
        StartCoroutine(DeferredResetScrollrect(rect));
    }

    private System.Collections.IEnumerator DeferredResetScrollrect(ScrollRect rect)
    {
        // Waits a frame and then 0.1 seconds before scrolling to the left end, after the newly
        // created buttons exist.
        yield return null;
        yield return new WaitForSeconds(0.1f);
        rect.horizontalNormalizedPosition = 0f;
    }
}
