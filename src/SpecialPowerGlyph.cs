/*
 * Shows the input glyph for one of three special-power buttons, and keeps the object active only
 * in the Game GUI state while its energy is full. Setup must be called once with a 1-based index
 * and the energy to watch. It subscribes to token and GUI state changes and applies the current
 * state right away; OnDestroy unsubscribes both.
 */
using I2.Loc;
using UnityEngine;

public class SpecialPowerGlyph : MonoBehaviour
{
    [SerializeField]
    private GlyphDisplay mainGlyph;

    private EnergyType energy;
    /// <summary>
    /// Indexed by index - 1, so Setup accepts only 1 to 3.
    /// </summary>
    private static ButtonFunction[] buttonFunctions = {ButtonFunction.Button_SpecialPower1,
                                                       ButtonFunction.Button_SpecialPower2,
                                                       ButtonFunction.Button_SpecialPower3 };

    private GUIStateManager guiStateManager;

    public void Setup(int index, EnergyType _energy)
    {
        mainGlyph.ButtonToDisplay = buttonFunctions[index - 1];
        mainGlyph.ForceUpdate();

        energy = _energy;
        energy.AvailableTokensChanged += AvailableTokensChanged;

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnGuiStateChange;
        OnGuiStateChange(guiStateManager.CurrentState);
    }

    private void OnDestroy()
    {
        if (energy != null)
        {
            energy.AvailableTokensChanged -= AvailableTokensChanged;
        }

        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnGuiStateChange;
        }
    }

    private void OnGuiStateChange(GUIState state)
    {
        // Deactivating leaves the event handlers subscribed, so the object can turn itself back on
        // later.
        if (state != GUIState.Game)
        {
            gameObject.SetActive(false);
            return;
        }

        // Re-evaluates with the current tokens whenever the game state is entered.
        AvailableTokensChanged(energy, energy.AvailableTokens);
    }

    private void AvailableTokensChanged(IUsageToken token, int amount)
    {
        if (guiStateManager.CurrentState != GUIState.Game)
        {
            return;
        }
        // Active only when the energy is full and has a nonzero maximum: 3 of 3 shows the glyph, 2
        // of 3 hides it.
        gameObject.SetActive(energy.MaxAmount != 0 && !(energy.AvailableTokens < energy.MaxAmount));
    }
}
