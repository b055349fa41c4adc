/*
 * Fills a character info panel from a portrait: name, skin image, experience bar, level and skill
 * text, an upgrade button in the base, and a leader badge listing the active leader buffs. Start
 * resolves the GUI state manager and the upgrader, which ApplyCharacter relies on. Refresh
 * reapplies the last portrait so the panel can be redrawn after stats change.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupCharacterDisplay : MonoBehaviour {

	[SerializeField]
	private GameObject CharacterInfoPanel = null;
	[SerializeField]
	private TextMeshProUGUI nameField = null;
	[SerializeField]
	private Image imageField = null;

	[Header("Class Ability")]
	[SerializeField] private TextMeshProUGUI classNameField;
	[SerializeField] private TextMeshProUGUI traitDescription;
	[SerializeField] private Image expBar;

	[Header("Upgrade")]
	[SerializeField] private GameObject UpgradeButton;
	[SerializeField] private TextMeshProUGUI UpgradeText;
	[SerializeField] private TextMeshProUGUI UpgradeTextEnd;
	[SerializeField] private TextMeshProUGUI UpgradeCost;

	[Header("Leader")]
	[SerializeField] private GameObject leaderBadge;
    [SerializeField] private Transform leaderBuffContainer;
    private const string buffTitleColor = "#FFFFFF";
    [SerializeField] private TextMeshProUGUI leaderBuffPrefab;

    private GUIStateManager guiStateManager;
    private SurvivorUpgrader upgrader;
    
    private CharacterPortrait cachedCharacter;

	private void Start ()
	{
		guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        upgrader = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorUpgrader>();
    }

    /// <summary>
    /// Updates the CharacterInfoPanel with the given character
    /// </summary>
    /// <param name="character">Character to extract all nessecary information from</param>
    public void ApplyCharacter (CharacterPortrait character)
	{
	    cachedCharacter = character;
		// These are hidden first so that every early return below leaves no stale upgrade or
		// leader elements showing.
		UpgradeButton.SetActive (false);
		leaderBadge.SetActive (false);
        leaderBuffContainer.gameObject.SetActive(false);

        // A null portrait hides the panel; a portrait without a character keeps the panel visible
        // but leaves its fields unchanged.
        bool enable = character != null;
        CharacterInfoPanel.SetActive (enable);

        if (!enable)
            return;

        if (character.CharacterReference == null)
            return;

	    CharacterRepresentation characterRepresentation = character.CharacterReference.Character.Representation;
	    CharacterStats stats = cachedCharacter.CharacterReference.Character.Stats;

		nameField.text = characterRepresentation.Fullname.ToUpper();
		imageField.sprite = characterRepresentation.Skin.CharacterSkin;
		imageField.SetNativeSize();
        // Progress toward the next level: for example, 30 of 120 experience gives 0.25. The clamp
        // keeps the bar full when experience exceeds the requirement.
        expBar.fillAmount = Mathf.Clamp01((float)stats.Experience / stats.RequiredExperienceForNextLevel);

		CharacterRank rank = character.CharacterReference.GetComponentInChildren<CharacterRank>();
		AbstractCharacterSkill skill = rank.CurrentCharacterSkill;

		// The level is shown one higher than the stored value, so a stored level of 0 reads as
		// level 1.
		classNameField.text = string.Format(Loca.Get("level_x"), character.CharacterReference.Character.Stats.Level + 1).ToUpper() + " " + (skill != null ? Loca.Get(skill.SkillName).ToUpper() : Loca.Get("survivor_skills/no_skill").ToUpper());
		traitDescription.text = skill != null ? skill.GetDynamicDescription(character.CharacterReference.Character.Stats.Level, "#ffffff").ToUpper() + skill.AddCalculation(true) : "No trait";

        // hides or shows upgrade button
        if (guiStateManager.CurrentState == GUIState.Base && CharacterRank.CanCharacterBeUpgraded (character.CharacterReference))
        {
			UpgradeButton.SetActive (true);

			string upgradeString = Loca.Get("weapon_stats/stat_survivor_upgrade");
			// The localized text is split around its placeholder: the part before '{' and the part
			// after '}' go into two fields, with the cost shown between them, so the string needs
			// both braces.
			string part1 = upgradeString.Split('{')[0];
			string part2 = upgradeString.Split('}')[1];

			UpgradeText.text = $"{part1.ToUpper()}";
			UpgradeTextEnd.text = $"{part2.ToUpper()}";
			UpgradeCost.text = upgrader.upgradeCost.ToString();
        }

        leaderBadge.SetActive(cachedCharacter.isLeader);

        leaderBuffContainer.gameObject.SetActive(cachedCharacter.isLeader);
        // Earlier buff entries are destroyed before new ones are created; Unity removes them at
        // the end of the frame.
        foreach (Transform buff in leaderBuffContainer)
        {
            Destroy(buff.gameObject);
        }

        if (cachedCharacter.isLeader)
        {
            // Starting weapon upgrade buffs are left out of the list; if nothing remains, the
            // container is hidden again.
            AbstractCharacterBoostEffect[] buffs = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LeaderManager>().CurrentActivatedBuffs.Where(t => !(t is LeaderStartWeaponUpgrade)).ToArray();
            if (buffs.Length == 0)
                leaderBuffContainer.gameObject.SetActive(false);
            
            foreach (AbstractCharacterBoostEffect leaderBonusEffect in buffs)
            {
                TextMeshProUGUI newBuff = Instantiate(leaderBuffPrefab, leaderBuffContainer);
                newBuff.text = $"<color={buffTitleColor}>{leaderBonusEffect.Name}:</color> {leaderBonusEffect.Description}";
            }
        }
    }

    public void Refresh()
    {
        if (cachedCharacter != null)
            ApplyCharacter(cachedCharacter);
    }
}
