/*
 * Shows one found object in a day summary. All three ApplyItem overloads go through
 * ApplyEquippable, which hides the rarity badge and sets the icon at its native size. The weapon
 * overload then adds rotation and a rarity badge; the power overload swaps the mask sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class DaySummaryFoundItem : MonoBehaviour
{
	[SerializeField] private Image imageField;
	[SerializeField] private Image maskField;

	[Header("Weapon")]
	[SerializeField] private Image weaponRarity;

	[Header("Item and Power")]
	[SerializeField] private Sprite powerMaskImage;
	
	private void ApplyEquippable(IEquipable equipable)
	{
		weaponRarity.gameObject.SetActive(false);

		imageField.sprite = equipable.Icon;
		imageField.SetNativeSize();
	}

	public void ApplyItem(InventoryWeapon weapon)
	{
		ApplyEquippable(weapon);

		// This runs after SetNativeSize, so it acts on the image's native size.
		imageField.rectTransform.RotateIfImageTooHigh();

		weaponRarity.gameObject.SetActive(true);
		weaponRarity.sprite = weapon.BuildInformation.WeaponType.Rarity.RarityIcon;
		weaponRarity.color = weapon.BuildInformation.WeaponType.Rarity.Color;
	}

	public void ApplyItem(BaseItemDefinition baseItem)
	{
		ApplyEquippable(baseItem);
	}

	public void ApplyItem(SpecialPowerDefinition power)
	{
		ApplyEquippable(power);

		maskField.sprite = powerMaskImage;
	}
}
