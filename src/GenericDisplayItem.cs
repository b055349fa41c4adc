/*
 * An icon with a name that displays an item, a special power, a character skin or a leader boost
 * (e.g. the daily run's start items and survivors).
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericDisplayItem : MonoBehaviour
{
    [SerializeField]
    private Image iconField;

    [SerializeField]
    private TextMeshProUGUI nameField;

    public void ApplyItem(BaseItemDefinition item)
    {
        apply(item?.Icon, item?.Name);
    }

    public void ApplyItem(SpecialPowerDefinition power)
    {
        apply(power?.Icon, power?.Name);
    }

    public void ApplyItem(CharacterSkinDefinition skin)
    {
        apply(skin?.CharacterSkin, skin?.Name);
    }

    public void ApplyItem(AbstractCharacterBoostEffect boost)
    {
        apply(boost?.Icon, boost?.Name);
    }

    private void apply(Sprite icon, string itemName)
    {
        if (iconField != null)
        {
            iconField.sprite = icon;
            iconField.preserveAspect = true;
        }
        if (nameField != null)
        {
            nameField.text = itemName == null ? string.Empty : itemName.ToUpper();
        }
    }
}
