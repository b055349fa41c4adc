/*
 * One entry in the base item inventory grid. It forwards Select, Highlight and Deselect to the
 * parent inventory panel. It points the EquipableItemUpgrader at its item while highlighted and
 * clears it on select or deselect. These overrides do not call the base ones, so the
 * permanent-highlight flag is not consulted here.
 */
using UnityEngine;

public class BaseItemRepresentation : AbstractSelectableBaseItem
{
    [SerializeField] private GameObject newIcon;
    private BaseItemInventoryPanel baseItemInventoryPanel;
    private EquipableItemUpgrader equipableItemUpgrader;

    protected override void Awake()
    {
        base.Awake();
        // Found in the parent hierarchy, so the entry must be spawned under a
        // BaseItemInventoryPanel.
        baseItemInventoryPanel = GetComponentInParent<BaseItemInventoryPanel>();
        equipableItemUpgrader = SingletonLookup.Instance.InstanceOfType<EquipableItemUpgrader>();
    }

    public override void SetItem(BaseItemDefinition item)
    {
        BaseItem = item;
        ApplyImage();
    }

    public override void Select()
    {
        baseItemInventoryPanel.SelectItem(this);
        HighLightObject.SetActive(true);
        // The panel's SelectItem equips the item and closes the panel, and only then is the
        // upgrader cleared.
        equipableItemUpgrader.ClearItem();

    }

    public override void Highlight()
    {
        baseItemInventoryPanel.HighlightItem(this);
        HighLightObject.SetActive(true);
        // While highlighted, this item is the one the upgrader acts on.
        equipableItemUpgrader.SetItem(this, BaseItem);
    }

    public override void Deselect()
    {
        baseItemInventoryPanel.DeselectItem();
        HighLightObject.SetActive(false);
        equipableItemUpgrader.ClearItem();
    }

    public void SetAsNew(bool isNew)
    {
        newIcon.SetActive(isNew);
    }
}
