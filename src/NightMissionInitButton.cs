/*
 * Labels and enables the night mission send button from NightMissionSender events. A character
 * count change rewrites the text with zero, singular or plural wording. A days-remaining count
 * above zero disables the button and shows the in-mission text for the last known character count.
 */
using UnityEngine;
using UnityEngine.UI;

public class NightMissionInitButton : MonoBehaviour
{
    private const string string_NoneSelected = "night_missions/no_survivors_selected";
    private const string string_one_Selected = "night_missions/one_survivor_selected";
    private const string string_x_Selected = "night_missions/x_survivors_selected";
    private const string string_one_InMission = "night_missions/one_in_mission";
    private const string string_x_InMission = "night_missions/x_in_mission";
    
    [SerializeField]
    private Button button;

    /// <summary>
    /// Cached so OnDaysRemainingUpdated can choose singular or plural wording.
    /// </summary>
    private int characterCount;

    private NightMissionSender nightMissionSender;

    [SerializeField]
    Text textField;

    private void Start()
    {
        nightMissionSender = FindObjectOfType<NightMissionSender>();
        nightMissionSender.OnCharacterCountUpdated += OnCharacterCountUpdated;
        nightMissionSender.OnDaysRemainingUpdated += OnDaysRemainingUpdated;
        // Sets the no-survivors text before any event has arrived.
        OnCharacterCountUpdated(0);

    }

    private void OnDestroy()
    {
        if (nightMissionSender != null)
        {
            nightMissionSender.OnCharacterCountUpdated -= OnCharacterCountUpdated;
            nightMissionSender.OnDaysRemainingUpdated -= OnDaysRemainingUpdated;
        }
    }

    void OnDaysRemainingUpdated(int count)
    {
        // A count of zero or less only enables the button and leaves the current text as it is.
        if(count <= 0)
        {
            button.interactable = true;
        }
        else
        {
            button.interactable = false;

            if (characterCount == 1)
            {
                textField.text = Loca.Get(string_one_InMission);
            }
            else
            {
                // Example: 3 characters with 2 days remaining disables the button and formats the
                // plural key with 3; 0 characters also take this plural branch.
                textField.text = string.Format(Loca.Get(string_x_InMission), characterCount);
            }
        }       
    }

    /// <summary>
    /// Changes only the text and never the button's interactable state.
    /// </summary>
    void OnCharacterCountUpdated(int count)
    {
        characterCount = count;        
        if (characterCount == 0)
        {
            textField.text = Loca.Get(string_NoneSelected);
        }
        else if (characterCount == 1)
        {
            textField.text = Loca.Get(string_one_Selected);
        }
        else
        {            
            textField.text = string.Format(Loca.Get(string_x_Selected), characterCount);
        }
    }
}
