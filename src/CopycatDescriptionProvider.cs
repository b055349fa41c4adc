/*
 * Builds the copycat item's tooltip. It lazily finds a CopycatItemLogic in the scene. When that
 * logic reports a copied item to show, the item's name and description follow the localized base
 * text in a colored rich-text span. Otherwise the result is only the localized base text, and the
 * same holds when this provider is for the upgrade but the copycat item isn't upgraded.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Equipment/Description Provider/Copycat")]
public class CopycatDescriptionProvider : AbstractDescriptionProvider
{
    CopycatItemLogic _itemLogic;

    [SerializeField]
    private string standardDescription;
    [SerializeField]
    private string copiedDescriptionWrapper;
    [SerializeField]
    private Color copiedDescriptionColor;
    [SerializeField]
    private bool isForUpgrade;

    private CopycatItemLogic ItemLogic
    {
        get
        {
            if (_itemLogic == null)
            {
                _itemLogic = FindObjectOfType<CopycatItemLogic>();
            }
            return _itemLogic;
        }
    }

    public override string Description
    {
        get
        {
            CopycatItemLogic item = ItemLogic;
            if (item == null)
            {
                return Loca.Get(standardDescription);
            }
            if (!item.ShouldDisplayCopiedItem)
            {
                return Loca.Get(standardDescription);
            }
            if (isForUpgrade && !item.CopyCatItem.IsUpgraded)
            {
                return Loca.Get(standardDescription);
            }

            string desc = "";
            if (standardDescription != string.Empty)
            {
                desc += Loca.Get(standardDescription) + " ";
            }
            desc += CopiedItemDescription(item.ChosenItem);
            return desc;
        }
    }

    private string CopiedItemDescription(BaseItemDefinition baseItem)
    {
        string copiedDesc = "";
        if (baseItem == null)
        {
            copiedDesc = "(" + Loca.Get("interface/no_base_item") + ")";
        }
        else
        {
            // The name and description go in unlocalized, inside the wrapper's {0}. With
            // isForUpgrade, the description of the item's upgrade is used.
            string unlocalizedDesc = "(" + baseItem.Name + ") " + (isForUpgrade ? baseItem.Upgrade.Description : baseItem.Description);
            copiedDesc = string.Format(Loca.Get(copiedDescriptionWrapper), unlocalizedDesc);
        }
        string htmlStringRGB = ColorUtility.ToHtmlStringRGB(copiedDescriptionColor);
        // The color becomes six hex digits, so the result reads like <color=#FF8800>(...)</color>.
        return string.Format("<color=#{0}>{1}</color>", htmlStringRGB, copiedDesc);
    }
}
