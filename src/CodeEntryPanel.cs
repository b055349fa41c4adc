/*
 * Lets the player type an unlock code that unlocks a character skin. Start caches the skins that
 * have an unlock code, and HandleConfirm compares the input with those codes. On a match it saves
 * the unlock, marks the skin as seen in the encyclopedia, sets it as the starting skin and opens
 * the encyclopedia's skin category. Each outcome shows a coloured, localized and upper-cased
 * message in the context field.
 */
using UnityEngine;
using TMPro;
using System.Linq;
using UnityEngine.UI;

public class CodeEntryPanel : AbstractExpandablePanelWithBackground
{

    [SerializeField] private AvailableCharacterSkins skinLookup;
    [SerializeField] private EncyclopediaPersistency encyclopediaPersistency;
    [SerializeField] CharacterSkinUnlockPersistency characterPersistency;

    [SerializeField] TextMeshProUGUI contextField;
    [SerializeField] Color successColor;
    [SerializeField] Color failColor;

    [SerializeField] TMP_InputField inputField;


    /// <summary>
    /// Holds only skins with a non-empty unlock code, so skins without one can never be unlocked
    /// here; it is filled in Start, which must run before HandleConfirm.
    /// </summary>
    CharacterSkinDefinition[] unlockableSkins;

    EncyclopediaPanel encyclopediaPanel;

    protected override void Start()
    {
        base.Start();

        encyclopediaPanel = FindObjectOfType<EncyclopediaPanel>();
        unlockableSkins = skinLookup.Objects<CharacterSkinDefinition>().Where(t => !string.IsNullOrEmpty(t.UnlockCode)).ToArray();
    }

    /// <summary>
    /// Each opening clears the previous input and message and puts focus in the input field.
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        inputField.text = "";
        inputField.Select();

        HideContext();
    }

    public void HandleConfirm()
    {
        // The match ignores case because both sides are lower-cased; the first matching skin is
        // used.
        CharacterSkinDefinition skinDiscovered = unlockableSkins.FirstOrDefault(t => t.UnlockCode.ToLower() == inputField.text.ToLower());

        if(skinDiscovered != null)
        {
            //check if the skin is already unlocked, and in that case fails

            if (characterPersistency.UnlockedSkinIds.Contains(skinDiscovered.Id))
            {
                // A skin that is already unlocked only shows a message, and no saved state
                // changes.
                SetAlreadyUnlocked(skinDiscovered.Name);
                return;
            }


            SetSuccess(skinDiscovered.Name);

            // The skin is marked as seen in the encyclopedia, recorded as unlocked and chosen as
            // the starting skin, in that order.
            encyclopediaPersistency.SetUnlockState(skinDiscovered, EncyclopediaUnlockState.Seen);
            characterPersistency.SetSkinUnlocked(skinDiscovered.Id);
            characterPersistency.SetStartSkinId(skinDiscovered.Id);

            // Switches the encyclopedia to the first category whose first entry is a skin
            // definition.
            encyclopediaPanel.SelectCategory(encyclopediaPanel.Categories.FirstOrDefault(t => t.Contents[0] is CharacterSkinDefinition));
        }
        else
        {
            SetFailed();
        }
    }

    public void HandleCancel()
    {
        HidePanel();
    }

    public void HideContext()
    {
        contextField.gameObject.SetActive(false);
    }

    /// <summary>
    /// Failure and already-unlocked messages share failColor, and only a new unlock uses
    /// successColor.
    /// </summary>
    public void SetFailed()
    {
        contextField.gameObject.SetActive(true);
        contextField.color = failColor;
        contextField.text = Loca.Get("interface/code_entry_fail").ToUpper();
    }

    public void SetSuccess(string characterName)
    {
        contextField.gameObject.SetActive(true);
        contextField.color = successColor;
        contextField.text = string.Format(Loca.Get("interface/code_entry_success"), characterName).ToUpper();
    }

    public void SetAlreadyUnlocked(string characterName)
    {
        contextField.gameObject.SetActive(true);
        contextField.color = failColor;
        contextField.text = string.Format(Loca.Get("interface/code_entry_already_unlocked"), characterName).ToUpper();
    }
}
