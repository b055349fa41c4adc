/*
 * Builds the dice power's tooltip. It lazily finds a DicePowerLogic in the scene. When that logic
 * reports a chosen power to show, the power's name and description follow the localized base text
 * in a colored rich-text span. Otherwise the result is only the base text, and the same holds when
 * this provider is for the upgrade but the dice power isn't upgraded.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Equipment/Description Provider/Dice")]
public class DiceDescriptionProvider : AbstractDescriptionProvider
{
    DicePowerLogic _diceLogic;

    [SerializeField]
    private string standardDescription;
    [SerializeField]
    private string copiedDescriptionWrapper;
    [SerializeField]
    private Color copiedDescriptionColor;
    [SerializeField]
    private bool isForUpgrade;

    private DicePowerLogic DiceLogic
    {
        get
        {
            // FindObjectOfType is retried on each read until a DicePowerLogic exists; after that
            // the cached one is reused.
            if (_diceLogic == null)
            {
                _diceLogic = FindObjectOfType<DicePowerLogic>();
            }
            return _diceLogic;
        }
    }

    public override string Description
    {
        get
        {
            DicePowerLogic item = DiceLogic;
            if (item == null)
            {
                return Loca.Get(standardDescription);
            }
            if (!item.ShouldDisplayCopiedItem)
            {
                return Loca.Get(standardDescription);
            }
            if (isForUpgrade && !item.DicePowerDefinition.IsUpgraded)
            {
                return Loca.Get(standardDescription);
            }

            string desc = "";
            if (standardDescription != string.Empty)
            {
                desc += Loca.Get(standardDescription) + " ";
            }
            desc += CopiedItemDescription(item.ChosenPower);
            return desc;

        }
    }

    private string CopiedItemDescription(SpecialPowerDefinition power)
    {
        string copiedDesc = "";
        if (power == null)
        {
            // A null power still yields colored text, holding the localized no-power notice in
            // parentheses.
            copiedDesc = "(" + Loca.Get("interface/no_special_power") + ")";
        }
        else
        {
            string unlocalizedDesc = "(" + power.Name + ") " + (isForUpgrade ? power.Upgrade.Description : power.Description);
            copiedDesc = string.Format(Loca.Get(copiedDescriptionWrapper), unlocalizedDesc);

        }
        string htmlStringRGB = ColorUtility.ToHtmlStringRGB(copiedDescriptionColor);
        return string.Format("<color=#{0}>{1}</color>", htmlStringRGB, copiedDesc);
    }
}
