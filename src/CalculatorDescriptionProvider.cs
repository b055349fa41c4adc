/*
 * Builds the calculator item's tooltip text. On first use it looks for a CalculatorItemLogic in
 * the scene, and while none is found it returns only the localized base text. Once one exists, the
 * current buff is appended as a percentage with one decimal. The isForUpgrade flag picks the
 * attack-speed-and-precision buff instead of the damage buff.
 */
using UnityEngine;

public class CalculatorDescriptionProvider : AbstractDescriptionProvider
{
    CalculatorItemLogic _itemLogic;

    [SerializeField]
    private string standardDescription;
    [SerializeField]
    private string statsDescriptionWrapper;
    [SerializeField]
    private bool isForUpgrade;

    private CalculatorItemLogic ItemLogic
    {
        get
        {
            if (_itemLogic == null)
            {
                _itemLogic = FindObjectOfType<CalculatorItemLogic>();
            }
            return _itemLogic;
        }
    }

    public override string Description
    {
        get
        {
            CalculatorItemLogic item = ItemLogic;
            if (item == null)
            {
                return Loca.Get(standardDescription);
            }

            float buffStat = isForUpgrade ? item.CalculateApsAndPrecisionBuff() : item.CalculatedDamageBuff();
            string desc = "";
            if (standardDescription != string.Empty)
            {
                desc += Loca.Get(standardDescription) + " ";
            }
            // A buff of 0.125 becomes "12.5", which is placed into the {0} slot of the localized
            // wrapper.
            desc += string.Format("{0}", string.Format(Loca.Get(statsDescriptionWrapper), (buffStat * 100).ToString("F1")));
            return desc;
        }
    }
}
