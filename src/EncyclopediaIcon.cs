/*
 * Shows one encyclopedia entry as a selectable grid icon, taking its look from the entry's saved
 * unlock state: a locked tint and overlay, a legendary frame, a "new" bubble, and an optional
 * second icon for something the entry unlocks. SetEntry must run before Select, Highlight or
 * Deselect, because it finds the parent EncyclopediaPanel that those calls forward to. For skins
 * that can be picked as the starting skin, the icon subscribes to the skin persistency's
 * start-skin event. It keeps its selected marker in step with the stored start skin id, and
 * selecting the icon toggles that id.
 */
using UnityEngine;
using UnityEngine.UI;

public class EncyclopediaIcon : AbstractSelectableIcon
{
	[SerializeField]
	private CharacterSkinUnlockPersistency skinPersistency;

	[SerializeField]
	private EncyclopediaPersistency persistency;

	[SerializeField]
	private Image iconField;

	[Header("Legendary")]
	[SerializeField]
	private GameObject LegendaryBorder;

	[SerializeField]
	private GameObject LegendaryBackground;

	[Header("Highlight")]
	[SerializeField]
	private GameObject HighLightObject;

	[SerializeField]
	private GameObject NewEntryBubble;

	[Header("Locking")]
	[SerializeField]
	private Color lockedColorTint;

	[SerializeField]
	private GameObject lockedOverlay;

	[SerializeField]
	private GameObject lockedBackground;

	[Header("Unlockable")]
	[SerializeField]
	private GameObject unlockableObject;

	[SerializeField]
	private Image unlockableImageField;

	[Header("Selectable Skin")]
	[SerializeField]
	private GameObject selectedSkinObject;

	private EncyclopediaPanel encyclopediaPanel;

	/// <summary>
	/// Cached from persistency in SetEntry; Highlight moves it from Unlocked to Seen so the "new"
	/// bubble clears only once.
	/// </summary>
	private EncyclopediaUnlockState unlockedState;

	public IEncyclopediaEntry Unlockable { get; set; }

	public IEncyclopediaEntry MyEntry { get; private set; }

	private void OnDisable()
	{
		if (this.skinPersistency != null)
		{
			this.skinPersistency.OnStartSkinSet -= this.OnStartSkinSet;
		}
	}

	public void SetEntry(IEncyclopediaEntry entry, Vector2 forcedSize)
	{
		this.MyEntry = entry;
		this.encyclopediaPanel = base.GetComponentInParent<EncyclopediaPanel>();
		this.unlockedState = this.persistency.GetUnlockedState(entry);
		// Any state above Locked counts as unlocked, so both Unlocked and Seen entries show their
		// normal colours.
		bool isUnlocked = this.unlockedState > EncyclopediaUnlockState.Locked;
		this.iconField.sprite = this.MyEntry.Icon;
		// A zero forcedSize means "no forced size": the sprite keeps its native pixel size; any
		// other value is written straight to sizeDelta.
		if (forcedSize == Vector2.zero)
		{
			this.iconField.SetNativeSize();
		}
		else
		{
			this.iconField.GetComponent<RectTransform>().sizeDelta = forcedSize;
		}
		this.iconField.color = ((!isUnlocked) ? this.lockedColorTint : Color.white);
		if (entry is WeaponInformation)
		{
			this.iconField.rectTransform.RotateIfImageTooHigh();
		}
		else
		{
			// Rotation is reset for non-weapons because the icon may be reused after showing a
			// rotated weapon sprite.
			this.iconField.rectTransform.localEulerAngles = Vector3.zero;
		}
		this.lockedOverlay.SetActive(!isUnlocked);
		this.lockedBackground.SetActive(!isUnlocked);
		// Clears any unlockable left from a previous entry; SetUnlockable must be called after
		// SetEntry to show one again.
		this.Unlockable = null;
		this.unlockableObject.SetActive(false);
		this.selectedSkinObject.SetActive(false);
		bool isBossOrLegendary = false;
		// Without a parent panel the icon never gets the legendary frame from boss or legendary
		// status.
		if (this.encyclopediaPanel != null)
		{
			isBossOrLegendary = (this.encyclopediaPanel.IsBossZombie(this.MyEntry) || this.encyclopediaPanel.IsLegendaryweapon(this.MyEntry));
		}
		// The frame needs both conditions: a locked boss zombie, for example, shows no legendary
		// border.
		this.LegendaryBorder.SetActive(isBossOrLegendary & isUnlocked);
		this.LegendaryBackground.SetActive(isBossOrLegendary & isUnlocked);
		this.NewEntryBubble.SetActive(this.unlockedState == EncyclopediaUnlockState.Unlocked);
		CharacterSkinDefinition characterSkinDefinition = this.MyEntry as CharacterSkinDefinition;
		// Start-selectable skins get the frame even while locked, overriding the result above.
		if (characterSkinDefinition != null && characterSkinDefinition.SelectableForStart)
		{
			this.LegendaryBorder.SetActive(true);
			this.LegendaryBackground.SetActive(true);
			this.skinPersistency.OnStartSkinSet += this.OnStartSkinSet;
			// Called once right away so the selected marker matches the start skin already stored,
			// before any event fires.
			this.OnStartSkinSet(this.skinPersistency.StartSkinId);
		}
	}

	public void SetUnlockable(ScriptableObject _unlockable)
	{
		Debug.Log("set unlock");
		// Null input and objects that are not encyclopedia entries are ignored and leave the
		// current unlockable as it is.
		if (_unlockable == null)
		{
			return;
		}
		IEncyclopediaEntry encyclopediaEntry = _unlockable as IEncyclopediaEntry;
		if (encyclopediaEntry == null)
		{
			return;
		}
		this.Unlockable = encyclopediaEntry;
		this.unlockableObject.SetActive(true);
		this.unlockableImageField.sprite = this.Unlockable.Icon;
		this.unlockableImageField.SetNativeSize();
	}

	private void ToggleSelectableSkin()
	{
		CharacterSkinDefinition characterSkinDefinition = this.MyEntry as CharacterSkinDefinition;
		if (characterSkinDefinition == null)
		{
			return;
		}
		if (!characterSkinDefinition.SelectableForStart)
		{
			return;
		}
		// Toggles: if this skin is already the start skin the id is cleared to an empty string,
		// otherwise this skin's id is stored. Selecting the same skin icon twice therefore sets
		// and then clears it.
		bool isStartSkin = this.skinPersistency.StartSkinId == characterSkinDefinition.Id;
		this.skinPersistency.SetStartSkinId((!isStartSkin) ? characterSkinDefinition.Id : string.Empty);
	}

	private void OnStartSkinSet(string newSkin)
	{
		CharacterSkinDefinition characterSkinDefinition = this.MyEntry as CharacterSkinDefinition;
		if (characterSkinDefinition == null)
		{
			return;
		}
		if (!characterSkinDefinition.SelectableForStart)
		{
			return;
		}
		// Only the icon whose id equals the new start skin shows the marker; an empty id hides it
		// on every skin icon.
		this.selectedSkinObject.SetActive(newSkin == characterSkinDefinition.Id);
	}

	public override void Select()
	{
		// The toggle runs before the panel is told, so the panel sees the updated start skin.
		this.ToggleSelectableSkin();
		this.encyclopediaPanel.SelectItem(this);
		this.HighLightObject.SetActive(true);
	}

	public override void Highlight()
	{
		// Only the first highlight of a newly unlocked entry saves the Seen state; later
		// highlights skip the write.
		if (this.unlockedState == EncyclopediaUnlockState.Unlocked)
		{
			this.unlockedState = EncyclopediaUnlockState.Seen;
			this.persistency.SetUnlockState(this.MyEntry, this.unlockedState);
			this.NewEntryBubble.SetActive(false);
		}
		this.encyclopediaPanel.HighlightItem(this);
		this.HighLightObject.SetActive(true);
	}

	public override void Deselect()
	{
		this.encyclopediaPanel.DeselectItem();
		this.HighLightObject.SetActive(false);
	}
}
