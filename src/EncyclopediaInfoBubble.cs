/*
 * Fills the shared encyclopedia tooltip in two phases. Callers first reset and set options through
 * CacheEncyclopediaEntry and the SetCached* methods, and then ApplyCachedInformation hides every
 * optional part and rebuilds the text. The entry's unlock state and a forced lock level decide
 * whether the bubble shows full details, only the name with a locked note, or just a locked title.
 * If a tracking point is cached, LateUpdate moves the bubble onto it each frame until OnClose
 * stops tracking.
 */
using System;
using TMPro;
using UnityEngine;

public class EncyclopediaInfoBubble : AbstractInfoBubble
{
	[SerializeField]
	private CharacterSkinUnlockPersistency skinPersistency;

	[SerializeField]
	private EncyclopediaPersistency persistency;

	[SerializeField]
	private TextMeshProUGUI TitleField;

	[SerializeField]
	private TextMeshProUGUI DescriptionField;

	[SerializeField]
	private GameObject bossZombieText;

	[SerializeField]
	private GameObject legendaryText;

	[Header("Upgrade")]
	[SerializeField]
	private TextMeshProUGUI upgradeTextField;

	[Header("Flavour")]
	[SerializeField]
	private TextMeshProUGUI flavourTextField;

	[Header("Weapon stats")]
	[SerializeField]
	private GameObject statBarsGroup;

	[Header("Item Type")]
	[SerializeField]
	private GameObject itemTypeObject;

	[SerializeField]
	private TextMeshProUGUI itemTypeField;

	[Header("Unlockable")]
	[SerializeField]
	private TextMeshProUGUI unlockableText;

	[SerializeField]
	private GameObject skinToggleHint;

	private EncyclopediaPanel encyclopediaPanel;

	private IEncyclopediaEntry cachedEntry;

	private IEncyclopediaEntry cachedUnlockable;

	private Transform cachetTargetPoint;

	private int cachedForceLockedlevel;

	private bool tracking;

	private bool cachedTypeBadge;

	private bool cachedAddSkinDescription;

	private AbstractWeaponstatBar[] weaponStatBars;

	protected override void Awake()
	{
		base.Awake();
		// Passing true also collects stat bars on inactive children, since the stat group is often
		// hidden when Awake runs.
		this.weaponStatBars = base.GetComponentsInChildren<AbstractWeaponstatBar>(true);
		this.encyclopediaPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EncyclopediaPanel>();
	}

	public void CacheEncyclopediaEntry(IEncyclopediaEntry entry, bool checkIfUnlocked = true)
	{
		// Every other cached option is reset here, so CacheEncyclopediaEntry must come before the
		// SetCached* calls or it wipes them.
		this.cachedEntry = entry;
		this.cachedCheckIfUnlocked = checkIfUnlocked;
		this.cachetTargetPoint = null;
		this.cachedForceLockedlevel = 0;
		this.cachedTypeBadge = false;
		this.cachedUnlockable = null;
		this.cachedAddSkinDescription = false;
	}

	public void SetCachedUnlockable(IEncyclopediaEntry entry)
	{
		this.cachedUnlockable = entry;
	}

	public void SetCachedTrackingPoint(Transform tran)
	{
		this.cachetTargetPoint = tran;
	}

	public void SetCachedForcedLock(int lockLevel)
	{
		this.cachedForceLockedlevel = lockLevel;
	}

	public void SetCachedShowTypeBadge()
	{
		this.cachedTypeBadge = true;
	}

	public void SetCachedShowAddSkinDescription()
	{
		this.cachedAddSkinDescription = true;
	}

	public override void ApplyCachedInformation()
	{
		this.HideAllBubbleObjects();
		// The add-skin description replaces everything else, even when no entry is cached.
		if (this.cachedAddSkinDescription)
		{
			this.SetAddSkinDescription();
			return;
		}
		if (this.cachedEntry == null)
		{
			return;
		}
		// tracking is never cleared here, so after a tracked apply it stays true until OnClose,
		// and LateUpdate then relies on the null target check.
		if (this.cachetTargetPoint != null)
		{
			this.tracking = true;
		}
		// Full details need the entry to be unlocked, or unlock checking turned off, and a forced
		// lock level of zero. Achievements get full details in every case, even with a forced lock
		// of 1.
		if (((this.persistency.IsUnlocked(this.cachedEntry) || !this.cachedCheckIfUnlocked) && this.cachedForceLockedlevel == 0) || this.cachedEntry is AchievementData)
		{
			CharacterSkinDefinition characterSkinDefinition = this.cachedEntry as CharacterSkinDefinition;
			// Skins that have a skill are titled with the skill's localized name instead of their
			// own name.
			if (characterSkinDefinition != null && characterSkinDefinition.Skill != null)
			{
				this.TitleField.text = Loca.Get(characterSkinDefinition.Skill.SkillName).ToUpper();
			}
			else
			{
				this.TitleField.text = this.cachedEntry.Name.ToUpper();
			}
			this.DescriptionField.gameObject.SetActive(true);
			this.SetDescription();
			// With the type badge requested, the legendary and boss labels stay hidden, leaving
			// the generic type badge in their place.
			if (!this.cachedTypeBadge)
			{
				this.legendaryText.SetActive(this.encyclopediaPanel.IsLegendaryweapon(this.cachedEntry));
				this.bossZombieText.SetActive(this.encyclopediaPanel.IsBossZombie(this.cachedEntry));
			}
			else
			{
				this.legendaryText.SetActive(false);
				this.bossZombieText.SetActive(false);
			}
			this.CheckForStatBars();
			this.SetupFlavourText();
			this.SetupUpgrade();
			this.SetItemTypeBadge();
			this.CheckForToggleableSkin();
		}
		else if (this.cachedForceLockedlevel == 1)
		{
			this.TitleField.text = this.cachedEntry.Name.ToUpper();
			this.DescriptionField.gameObject.SetActive(true);
			this.DescriptionField.text = Loca.Get("specialization/locked").ToUpper();
			this.SetItemTypeBadge();
		}
		else
		{
			this.TitleField.text = Loca.Get("specialization/locked").ToUpper();
			this.DescriptionField.gameObject.SetActive(false);
		}
		// Runs after every branch above, so even a fully locked entry can still name what it
		// unlocks. An unknown type gives an empty pair of parentheses.
		if (this.cachedUnlockable != null)
		{
			this.unlockableText.gameObject.SetActive(true);
			this.unlockableText.text = string.Format(Loca.Get("interface/unlocks_x"), this.cachedUnlockable.Name + " (" + this.GetTypeString(this.cachedUnlockable) + ") ");
		}
	}

	private void HideAllBubbleObjects()
	{
		this.itemTypeObject.SetActive(false);
		this.unlockableText.gameObject.SetActive(false);
		this.legendaryText.SetActive(false);
		this.bossZombieText.SetActive(false);
		this.statBarsGroup.SetActive(false);
		this.flavourTextField.gameObject.SetActive(false);
		this.upgradeTextField.gameObject.SetActive(false);
		this.skinToggleHint.gameObject.SetActive(false);
	}

	private void SetAddSkinDescription()
	{
		this.HideAllBubbleObjects();
		this.TitleField.text = Loca.Get("interface/code_entry_button_title").ToUpper();
		this.DescriptionField.gameObject.SetActive(true);
		this.DescriptionField.text = Loca.Get("interface/code_entry_button_description").ToUpper();
	}

	private void SetDescription()
	{
		WeaponInformation weaponInformation = this.cachedEntry as WeaponInformation;
		if (weaponInformation != null)
		{
			// Weapons show their base damage number and a localized label, not uppercased, in
			// place of a description.
			this.DescriptionField.text = weaponInformation.BaseStats.Damage + " " + Loca.Get("weapon_stats/stat_damage");
		}
		else
		{
			this.DescriptionField.text = this.cachedEntry.Description.ToUpper();
		}
	}

	private void CheckForStatBars()
	{
		WeaponInformation weaponInformation = this.cachedEntry as WeaponInformation;
		// The stat bar group is shown only for weapons; each bar gets the weapon's base stats.
		this.statBarsGroup.SetActive(weaponInformation != null);
		if (weaponInformation != null)
		{
			foreach (AbstractWeaponstatBar abstractWeaponstatBar in this.weaponStatBars)
			{
				abstractWeaponstatBar.NullCheckWeaponStats(weaponInformation.BaseStats);
			}
		}
	}

	private void SetupUpgrade()
	{
		IEquipUpgradable equipUpgradable = this.cachedEntry as IEquipUpgradable;
		// Entries that can't be upgraded, or that have no upgrade, show no upgrade line.
		if (equipUpgradable == null || equipUpgradable.Upgrade == null)
		{
			this.upgradeTextField.gameObject.SetActive(false);
			return;
		}
		this.upgradeTextField.text = string.Format("{0} {1}", Loca.Get("interface/upgrade_heading"), equipUpgradable.Upgrade.Description).ToUpper();
		this.upgradeTextField.gameObject.SetActive(true);
	}

	private void CheckForToggleableSkin()
	{
		CharacterSkinDefinition characterSkinDefinition = this.cachedEntry as CharacterSkinDefinition;
		if (characterSkinDefinition == null)
		{
			return;
		}
		if (!characterSkinDefinition.SelectableForStart)
		{
			return;
		}
		this.skinToggleHint.gameObject.SetActive(true);
		// The hint shows for every start-selectable skin. The extra note appears only for the skin
		// that is the current start skin.
		if (characterSkinDefinition.Id != this.skinPersistency.StartSkinId)
		{
			return;
		}
		// This reuses the unlockable text line. If an unlockable is also cached,
		// ApplyCachedInformation overwrites this note afterwards.
		this.unlockableText.gameObject.SetActive(true);
		this.unlockableText.text = Loca.Get("interface/startable_skin");
	}

	private void SetupFlavourText()
	{
		IFlavourText flavourText = this.cachedEntry as IFlavourText;
		if (flavourText == null)
		{
			this.flavourTextField.gameObject.SetActive(false);
			return;
		}
		this.flavourTextField.text = flavourText.FlavourText;
		// An empty flavour string hides the field, so an entry can have flavour text and still
		// show none.
		this.flavourTextField.gameObject.SetActive(flavourText.FlavourText != string.Empty);
	}

	private void SetItemTypeBadge()
	{
		this.itemTypeObject.SetActive(false);
		if (this.cachedEntry == null)
		{
			return;
		}
		if (!this.cachedTypeBadge)
		{
			return;
		}
		this.itemTypeObject.SetActive(true);
		string typeString = this.GetTypeString(this.cachedEntry);
		// Types GetTypeString doesn't know give an empty string, and the badge is hidden again.
		if (string.IsNullOrEmpty(typeString))
		{
			this.itemTypeObject.SetActive(false);
			return;
		}
		this.itemTypeField.text = typeString.ToUpper();
	}

	public string GetTypeString(IEncyclopediaEntry entry)
	{
		// Checks run in this order and the first match wins; an entry of none of these types gives
		// an empty string.
		if (entry is SpecialPowerDefinition)
		{
			return Loca.Get("interface/type_special_power").ToUpper();
		}
		if (entry is WeaponInformation)
		{
			return Loca.Get("interface/type_weapon").ToUpper();
		}
		if (entry is BaseItemDefinition)
		{
			return Loca.Get("interface/type_base_item").ToUpper();
		}
		if (entry is AbstractCharacterBoostEffect)
		{
			return Loca.Get("interface/type_leader_buff").ToUpper();
		}
		if (entry is CharacterSkinDefinition)
		{
			return Loca.Get("interface/type_survivor_skin").ToUpper();
		}
		if (entry is AbstractRunModifier)
		{
			return Loca.Get("interface/type_modifier").ToUpper();
		}
		if (entry is AchievementData)
		{
			return Loca.Get("Achievements/achievement").ToUpper();
		}
		return "";
	}

	private void LateUpdate()
	{
		if (!this.tracking)
		{
			return;
		}
		if (this.cachetTargetPoint == null)
		{
			return;
		}
		// Runs in LateUpdate so the bubble follows the target's position after this frame's
		// movement; a destroyed target stops the following.
		base.transform.position = this.cachetTargetPoint.position;
	}

	protected override void OnClose()
	{
		this.tracking = false;
	}

	/// <summary>
	/// Defaults to true and is set again in every CacheEncyclopediaEntry call, so unlock checking
	/// is on unless a caller passes false.
	/// </summary>
	private bool cachedCheckIfUnlocked = true;
}
