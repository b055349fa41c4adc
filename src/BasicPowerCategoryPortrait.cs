/*
 * Shows one power category in the basic powers panel and displays its currently chosen usable.
 * Selection, highlight and deselection are passed up to the parent panel, and the category
 * selector can swap which usable the portrait shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BasicPowerCategoryPortrait : AbstractSelectableIcon {
    private GUIStateManager guiStateManager;
    private BasicPowersPanel basicPowersPanel;
    [SerializeField]
    private Image powerIcon;
    [SerializeField]
    protected GameObject HighLightObject;
    [SerializeField]
    private UsableFromCategorySelector usableFromCategorySelector;
    [SerializeField]
    private GameObject expandButton;

    public UsableCategory CurrentCategory;
    public Usable CurrentUsable;

    private AbstractToggleInstanceForUsable toggleInstanceForUsable;
    public Toggle toggle;

    protected override void Awake() {
        base.Awake();
        // Resolved once in Awake, so the portrait must sit under a BasicPowersPanel in the
        // hierarchy.
        basicPowersPanel = GetComponentInParent<BasicPowersPanel>();
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;
    }

    /// <summary>
    /// Unsubscribes from the GUI state manager so the singleton keeps no reference to a destroyed
    /// portrait.
    /// </summary>
    private void OnDestroy() {
        if (guiStateManager != null) {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    private void OnStateChange(GUIState state) {

    }

    /// <summary>
    /// Shows the first usable of the category; the expand button appears only when there is more
    /// than one to choose from.
    /// </summary>
    public void SetCategory(UsableCategory category) {
        CurrentCategory = category;
        SetUsable(CurrentCategory.Usables.FirstOrDefault());

        expandButton.SetActive(CurrentCategory.Usables.Length > 1);
    }

    public override void Select() {
        HighLightObject.SetActive(true);
        basicPowersPanel.SelectItem(this);
    }

    public override void Highlight() {
        HighLightObject.SetActive(true);

        basicPowersPanel.HighlightItem(this);
    }

    public override void Deselect() {
        HighLightObject.SetActive(false);
        basicPowersPanel.DeselectItem();
    }

    /// <summary>
    /// A null usable, e.g. from an empty category, is stored but leaves the icon and toggle as they
    /// were.
    /// </summary>
    public void SetUsable(Usable usable) {
        CurrentUsable = usable;

        if (CurrentUsable == null) {
            return;
        }
        toggleInstanceForUsable = GetComponent<AbstractToggleInstanceForUsable>();

        powerIcon.sprite = CurrentUsable.Meta.inactiveSprite;
        powerIcon.SetNativeSize();

        toggleInstanceForUsable.Setup(CurrentUsable);

        PowerCooldownRepresentation repr = GetComponentInChildren<PowerCooldownRepresentation>();

        if (repr != null) {
            // The cast yields null when the token type is not an EnergyType, and that null is
            // passed on to SetEnergy.
            repr.SetEnergy(CurrentUsable.TokenType as EnergyType);
        }
    }

    /// <summary>
    /// Turns the toggle off before opening the selector and passes itself, so the selector can
    /// write the chosen usable back through SetUsable.
    /// </summary>
    public void OpenCategorySelector() {
        toggle.isOn = false;
        usableFromCategorySelector.OpenPanelForCategory(this);
    }
}
