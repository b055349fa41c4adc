/*
 * Shows one Usable as a selectable icon and reports its selection events to the
 * UsableFromCategorySelector above it in the hierarchy. SetUsable stores the item and puts its
 * active sprite on the icon. Select, Highlight and Deselect switch the highlight object and call
 * the selector. That selector is looked up once in Awake, so those three calls need Awake to have
 * run and need a selector among the parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class UsableInventoryRepresentation : AbstractSelectableIcon
{
    #region Fields

    private UsableFromCategorySelector usableFromCategorySelector;

    [SerializeField]
    private Image powerIcon;

    [SerializeField]
    protected GameObject HighLightObject;

    private Usable usable;

    #endregion

    #region Properties

    public Usable MyUsable { get { return usable; } }

    #endregion

    #region Initialization
    protected override void Awake()
    {
        base.Awake();
        // GetComponentInParent also checks this object itself before it walks up the parents; the
        // result is cached for every later selection call.
        usableFromCategorySelector = GetComponentInParent<UsableFromCategorySelector>();
    }
    #endregion

    #region Methods

    public void SetUsable(Usable _usable)
    {
        usable = _usable;

        // A null usable is still stored, but the icon keeps its previous sprite because the method
        // returns before the sprite is changed.
        if (usable == null)
            return;

        powerIcon.sprite = usable.Meta.activeSprite;
        // SetNativeSize resizes the Image to the sprite's own pixel size, so sprites of different
        // sizes are not stretched to one rect.
        powerIcon.SetNativeSize();
    }

    public override void Select()
    { 
        HighLightObject.SetActive(true);
        usableFromCategorySelector.SelectItem(this);
    }

    public override void Highlight()
    {
        HighLightObject.SetActive(true);
        usableFromCategorySelector.HighlightItem(this);
    }

    public override void Deselect()
    {
        HighLightObject.SetActive(false);
        // Unlike Select and Highlight, this passes no item, so the selector is not told which icon
        // was deselected.
        usableFromCategorySelector.DeselectItem();
    }

    #endregion
}
