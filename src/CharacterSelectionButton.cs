/*
 * Roster button that shows a character's sprite and level. When clicked, it moves that character
 * into or out of the selected night mission through NightMissionSender, then refreshes
 * NightMissionGUI.
 */
using Sirenix.OdinInspector;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectionButton : MonoBehaviour {

    [SerializeField]
    private Image characterRep;

    [SerializeField]
    private Text characterLevel;

    private NightMissionSender sender;
    private CharacterBehaviour myCharacter;
    private NightMissionGUI gUI;

    /// <summary>
    /// Sender and GUI are looked up here, so a click before Start has run would find them unset.
    /// </summary>
    private void Start() {
        sender = FindObjectOfType<NightMissionSender>();
        gUI = FindObjectOfType<NightMissionGUI>();
    }

    public void SetupButton(CharacterBehaviour character) {
        myCharacter = character;
        // Uses the first child SpriteRenderer named Sprite; First throws if the character has
        // none.
        characterRep.sprite = character.GetComponentsInChildren<SpriteRenderer>().Where(t => t.name == "Sprite").First().sprite;
        characterLevel.text = character.Character.Stats.Level.ToString();

        var button = GetComponentInChildren<Button>();
        button.onClick.AddListener(() => selectMyCharacter());
    }

    private void selectMyCharacter() {
        // Acts as a toggle: a character still in AvailableCharacters is added, and any other is
        // removed.
        if (sender.AvailableCharacters.Contains(myCharacter))
            sender.AddCharacter(myCharacter);
        else
            sender.RemoveCharacter(myCharacter);

        // The character lists and the probability are redrawn after every change, so the GUI
        // matches the sender's state.
        gUI.UpdateCharacters();
        gUI.UpdateProbability();
    }
}
