/*
 * Switches the base screen between a default view and a panel-browsing view for controller users.
 * The FocusOn methods enter the browsing view on one of three panels, and HandleCancel returns to
 * the default view. Both keep viewingPanels, the two swap objects and the navigation glyphs in
 * step. A GUI state change away from Base forces a cancel, and glyphs show only in Base. The food
 * bubble is hidden on entering the browsing view and refreshed on leaving it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControllerBaseNavigation : MonoBehaviour
{
    [SerializeField]
    private AbstractInventoryPanel[] panels;
    [SerializeField]
    private AbstractInventoryPanel[] subPanels;
    [SerializeField]
    private GameObject[] navigationGlyphs;
    [SerializeField]
    private GameObject HideOnVieingPanels;
    [SerializeField]
    private GameObject ShowOnVieingPanels;

    /// <summary>
    /// Starts true so the HandleCancel call in Awake passes its guard and puts the screen into the
    /// default view.
    /// </summary>
    private bool viewingPanels = true;
    private bool showGlyphs = true;
    private InputInformation inputInformation;
    private GUIStateManager guiStateManager;
    private FoodForecastInfoBubble foodBubble;

    private int panelIndex;
    /// <summary>
    /// Set on the first entry into the browsing view and never cleared here, so the food bubble is
    /// refreshed only on cancels that follow at least one panel visit.
    /// </summary>
    private bool shouldRefreshFoodBubble;

    void Awake()
    {
        foodBubble = FindObjectOfType<FoodForecastInfoBubble>();
        inputInformation = GameObjectSingleton<InputInformation>.Instance;

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnGuiStateChange;
        HandleCancel();
    }

    private void OnDestroy() {
        if (guiStateManager != null) {
            guiStateManager.OnStateChange -= OnGuiStateChange;
        }
    }

    private void OnGuiStateChange(GUIState state) {
        bool showDefaultPanels = state == GUIState.Base;

        if (!showDefaultPanels) {
            HandleCancel();
        }

        SetGlyphs(showDefaultPanels);
    }

    public void HandleCancel()
    {
        if (!viewingPanels) return;
        SetGlyphs(true);
        // Clears the UI selection so no panel element stays selected once the default view is
        // shown.
        EventSystem.current.SetSelectedGameObject(null);
        viewingPanels = false;
        HideOnVieingPanels.gameObject.SetActive(true);
        ShowOnVieingPanels.gameObject.SetActive(false);
        if (foodBubble != null && shouldRefreshFoodBubble) {
            foodBubble.RefreshBubble();
        }
    }

    public void FocusOnPowerPanel() {
        if (viewingPanels) return;
        SetViewingPanels();
        // Index 0 is used by FocusOnPowerPanel, 1 by FocusOnItemPanel and 2 by
        // FocusOnCharacterPanel, so the panels array needs at least three entries in that order.
        panels[0].FocusOnWindow();
    }

    public void FocusOnItemPanel()
    {
        if (viewingPanels) return;
        SetViewingPanels();
        panels[1].FocusOnWindow();
    }

    public void FocusOnCharacterPanel() {
        if (viewingPanels) return;
        SetViewingPanels();
        panels[2].FocusOnWindow();
    }

    private void SetViewingPanels() {
        shouldRefreshFoodBubble = true;
        if (foodBubble != null) {
            foodBubble.Hide();
        }

        // Closes every sub-panel so only the focused main panel is open in the browsing view.
        foreach (var c in subPanels)
        {
            c.ClosePanel(false);
        }
        
        HideOnVieingPanels.gameObject.SetActive(false);
        ShowOnVieingPanels.gameObject.SetActive(true);
        viewingPanels = true;
        SetGlyphs(false);
    }

    private void SetGlyphs(bool show)
    {
        foreach (var c in navigationGlyphs)
        {
            c.SetActive(show);
        }
    }
}
