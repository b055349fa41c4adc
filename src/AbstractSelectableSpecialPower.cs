/*
 * Special-power slot icon with the same shape as the base-item one. It stores SpecialPower,
 * toggles a highlight object and draws the icon, the upgrade marker or the empty sprite. A
 * permanent highlight blocks Deselect until it is removed.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractSelectableSpecialPower : AbstractSlotIcon
{
    [SerializeField] protected Image imageField;
    [SerializeField] protected GameObject HighLightObject;
    [SerializeField] protected Sprite emptySprite;
    [SerializeField] protected GameObject upgradeObject;
    [HideInInspector] public SpecialPowerDefinition SpecialPower;
    private bool permanentHighlight;
    public abstract void SetItem(SpecialPowerDefinition item);

    public override void Refresh()
    {
        // Redraws from the stored SpecialPower through the subclass's SetItem.
        SetItem(SpecialPower);   
    }

    public override void Select()
    {
        HighLightObject.SetActive(true);
    }

    public override void Highlight()
    {
        HighLightObject.SetActive(true);
    }

    public override void Deselect()
    {
        // With the permanent highlight set, deselecting keeps the highlight object shown.
        if (!permanentHighlight)
        {
            HighLightObject.SetActive(false);
            
        }
    }

    /// <summary>
    /// Does nothing here. Subclasses that show energy override it.
    /// </summary>
    public virtual void SetEnergy(EnergyType energy)
    {
    }

    protected void ApplyImage()
    {
        if (SpecialPower != null)
        {
            imageField.sprite = SpecialPower.Icon;
            upgradeObject.SetActive(SpecialPower.IsUpgraded);
        }
        else
        {
            imageField.sprite = emptySprite;
            upgradeObject.SetActive(false);
        }
        imageField.SetNativeSize();
    }

    public override void SetPermanentHighlight()
    {
        permanentHighlight = true;
    }

    public override void RemovePermanentHighlight()
    {
        permanentHighlight = false;
        // The flag is cleared first so that Deselect really hides the highlight.
        Deselect();
    }
}
