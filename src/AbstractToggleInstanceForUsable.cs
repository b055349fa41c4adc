/*
 * Base class for a UI toggle bound to one Usable. Setup stores the usable, shows its inactive
 * sprite, puts the toggle in the scene's shared toggle group and wires it to onToggleValueChanged.
 * That handler activates or deactivates the usable through the UsableManager and recolours the
 * toggle background. Usables that carry IgnoreUsableGrouping skip the manager and only get the
 * colour change. Disabling the component deactivates its usable, and subclasses hook in through
 * specificSetup and onDisableImpl.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractToggleInstanceForUsable : MonoBehaviour
{
    [SerializeField] private Image background;
    [SerializeField] protected Toggle toggle;
    [SerializeField] private Image toggleBackground;
    [SerializeField] private Color toggleUnselectedColor = Color.white;
    [SerializeField] private Color toggleSelectionColor;
    protected Usable usable;

    private UsableManager usableManager;
    protected UsableManager UsableManager
    {
        // The manager is looked up on first access and then cached; a null result is not cached,
        // so the lookup repeats on the next access.
        get { return this.usableManager ?? (this.usableManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<UsableManager>()); }
    }

    private bool notUsingManager;

    public Toggle Toggle
    {
        get { return this.toggle; }
    }

    protected virtual void Awake()
    {
    }

    private void OnDisable()
    {
        if (this.UsableManager != null && !notUsingManager)
        {
            this.UsableManager.DeactivateUsable(this.usable);
        }
        this.onDisableImpl();
    }

    protected virtual void onDisableImpl()
    {
    }

    public void Setup(Usable forUsable)
    {
        if (forUsable == null)
        {
            return;
        }

        this.usable = forUsable;

        this.background.sprite = this.usable.Meta.inactiveSprite;
        this.background.SetNativeSize();
        // Clearing the listeners first means a second Setup call doesn't leave two handlers, each
        // of which would activate the usable.
        this.toggle.onValueChanged.RemoveAllListeners();
        this.toggle.onValueChanged.AddListener(this.onToggleValueChanged);
        this.toggle.group = FindObjectOfType<UsablesToggleGroup>().GetToggleGroup();
        this.notUsingManager = forUsable.GetComponent<IgnoreUsableGrouping>() != null;

        this.specificSetup(this.usable);
    }

    private void onToggleValueChanged(bool value)
    {
        if (!this.notUsingManager)
        {
            if (value)
            {
                this.UsableManager.ActivateUsable(this.usable);
            }
            else
            {
                this.UsableManager.DeactivateUsable(this.usable);;
            }
        }
        this.toggleBackground.color = value ? this.toggleSelectionColor : this.toggleUnselectedColor;
    }

    public void ForceRefresh()
    {
        // Re-running the handler with the current state reapplies the background colour and,
        // unless the manager is skipped, activates or deactivates the usable again.
        onToggleValueChanged(toggle.isOn);
    }

    protected abstract void specificSetup(Usable usable);
}
