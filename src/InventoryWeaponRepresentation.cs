/*
 * A weapon card in the weapon inventory panel: the weapon's icon and rarity, a badge while it is
 * broken (not repaired) and a badge while it is new. Selecting and highlighting go to the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryWeaponRepresentation : AbstractSelectableIcon, INewBadge
{
    [SerializeField] private Image imageField;
    [SerializeField] private Image rarityIcon;
    [SerializeField] private GameObject brokenBadge;
    [SerializeField] private GameObject newIcon;
    [SerializeField] private GameObject highLightObject;

    /// <summary>
    /// Found among the parents in Awake. Select, Highlight and Deselect call it without a null
    /// check, so the card has to sit under a WeaponInventoryPanel.
    /// </summary>
    private WeaponInventoryPanel weaponInventoryPanel;

    public InventoryWeapon Weapon { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        weaponInventoryPanel = GetComponentInParent<WeaponInventoryPanel>();
    }

    /// <summary>
    /// A null weapon only clears Weapon; the sprites and the badges keep their last state.
    /// </summary>
    public void ApplyWeapon(InventoryWeapon weapon)
    {
        Weapon = weapon;
        if (weapon == null)
        {
            return;
        }
        imageField.sprite = weapon.Icon;
        // Sizes the image to the sprite's own pixel size, so icons of different sizes keep their
        // proportions.
        imageField.SetNativeSize();
        if (rarityIcon != null)
        {
            // The rarity's icon and tint are read from the weapon's build information. imageField
            // above has no such null guard, so it must be assigned.
            rarityIcon.sprite = weapon.BuildInformation.WeaponType.Rarity.RarityIcon;
            rarityIcon.color = weapon.BuildInformation.WeaponType.Rarity.Color;
        }
        UpdateBrokenBadge();
    }

    /// <summary>
    /// Shows the badge only for an assigned weapon that is not repaired. Calling it again after a
    /// repair hides the badge.
    /// </summary>
    public void UpdateBrokenBadge()
    {
        if (brokenBadge != null)
        {
            brokenBadge.SetActive(Weapon != null && !Weapon.IsRepaired);
        }
    }

    public void SetAsNew(bool isNew)
    {
        if (newIcon != null)
        {
            newIcon.SetActive(isNew);
        }
    }

    /// <summary>
    /// The panel is told first, then this card turns on its own highlight. Deselect turns the
    /// highlight off again.
    /// </summary>
    public override void Select()
    {
        weaponInventoryPanel.SelectItem(this);
        setHighlighted(true);
    }

    public override void Highlight()
    {
        weaponInventoryPanel.HighlightItem(this);
        setHighlighted(true);
    }

    public override void Deselect()
    {
        weaponInventoryPanel.DeselectItem();
        setHighlighted(false);
    }

    private void setHighlighted(bool highlighted)
    {
        if (highLightObject != null)
        {
            highLightObject.SetActive(highlighted);
        }
    }
}
