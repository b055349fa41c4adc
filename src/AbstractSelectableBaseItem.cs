/*
 * Base-item slot icon. It keeps BaseItem, toggles the highlight object, and draws the item's icon
 * and upgrade marker, or the empty sprite when there is no item. A permanent highlight makes
 * Deselect leave the highlight visible until RemovePermanentHighlight clears the flag and
 * deselects.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractSelectableBaseItem : AbstractSlotIcon
{
    [SerializeField] protected Image imageField;
    [SerializeField] protected GameObject EquippedObject;
    [SerializeField] protected GameObject EmptyObject;
    [SerializeField] protected GameObject LockedObject;
    [SerializeField] protected GameObject HighLightObject;
    [SerializeField] protected GameObject upgradeObject;
    [SerializeField] protected Sprite emptySprite;
    [HideInInspector] public BaseItemDefinition BaseItem;
    private bool permanentHighlight;
    public abstract void SetItem(BaseItemDefinition item);

    public override void Refresh()
    {
     // Redraws from the stored BaseItem through the subclass's SetItem.
     SetItem(BaseItem);   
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
        if (!permanentHighlight)
        {
            HighLightObject.SetActive(false);
            
        }
    }

    protected void ApplyImage()
    {
        if (BaseItem != null)
        {
            imageField.sprite = BaseItem.Icon;
            upgradeObject.SetActive(BaseItem.IsUpgraded);
        }
        else
        {
            imageField.sprite = emptySprite;
            upgradeObject.SetActive(false);
        }
        // SetNativeSize sizes the image to the sprite's pixels, and preserveAspect then keeps its
        // ratio if the layout resizes it.
        imageField.SetNativeSize();
        imageField.preserveAspect = true;
    }

    public override void SetPermanentHighlight()
    {
        permanentHighlight = true;
    }

    public override void RemovePermanentHighlight()
    {
        permanentHighlight = false;
        // Deselect runs with the flag already false, so the highlight is actually hidden.
        Deselect();
    }
}
