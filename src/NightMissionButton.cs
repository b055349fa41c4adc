/*
 * UI entry for one night mission that shows its icon, name, generated modifier icons and
 * difficulty stars. It can also act as a toggle in a group that selects the mission on the scene's
 * NightMissionSender.
 */
using ZENRIVAN.Games;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class NightMissionButton : MonoBehaviour {
    [SerializeField]
    private Image icon;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Image[] modifierIconFields;

    [SerializeField]
    private Image[] starIconFields;

    [SerializeField]
    private Color disabledStarColor;

    [SerializeField]
    private Color enabledStarColor;

    private NightMissionSender sender;

    private NightMission myMission;

    private void Start() {
        sender = FindObjectOfType<NightMissionSender>();
    }

    public void SetupNightMissionButton(NightMission mission, bool setupButton = true) {
        icon.sprite = mission.Icon;
        myMission = mission;
        nameText.text = myMission.MissionName;

        // With setupButton false, the toggle is disabled and the entry is display only.
        if (setupButton) {
            var toggle = GetComponentInChildren<Toggle>();
            toggle.group = GetComponentInParent<ToggleGroup>();
            toggle.onValueChanged.AddListener(selectMission);
        } else {
            GetComponentInChildren<Toggle>().enabled = false;
        }


        // All modifier slots are hidden first, then one slot is shown per generated modifier, so
        // the slot array must be at least as long as GeneratedModifiers.
        foreach (var item in modifierIconFields)
            item.gameObject.SetActive(false);

        for (int i = 0; i < mission.GeneratedModifiers.Count; i++) {
            modifierIconFields[i].gameObject.SetActive(true);
            modifierIconFields[i].sprite = mission.GeneratedModifiers[i].Icon;
        }

        // Stars are reset before the first StarDifficulty fields are colored, e.g. 3 stars colors
        // fields 0 to 2; the star array must be at least that long.
        foreach (var item in starIconFields)
            item.color = disabledStarColor;

        for (int i = 0; i < mission.StarDifficulty; i++) {
            starIconFields[i].color = enabledStarColor;
        }
    }

    public void AssignToggleGroup(ToggleGroup toggleGroup) {
        var toggle = GetComponentInChildren<Toggle>();
        toggle.group = toggleGroup;
    }

    /// <summary>
    /// Only the switch to on selects the mission; turning off is ignored.
    /// </summary>
    private void selectMission(bool value) {
        if (value)
            sender.SelectMission(myMission);
    }

}
