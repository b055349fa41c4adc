/*
 * Shows the glyph of the button that performs ButtonToDisplay on the controller last used: the
 * mapping list has one mapping per controller (matched by name, else the first); its entry for the
 * button gives the icon and the tints. OnBackgroundColorChanged reports each new background tint.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GlyphDisplay : MonoBehaviour
{
    public ButtonFunction ButtonToDisplay;

    [SerializeField]
    private ControllerMappingList mappingList;

    [SerializeField]
    private Image background;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private TextMeshProUGUI textField;

    private InputInformation inputInformation;

    public event Action<Color> OnBackgroundColorChanged;

    private void OnEnable()
    {
        // Subscribes before ForceUpdate, so the glyph matches the current controller at once and
        // is redrawn whenever another controller becomes active.
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        inputInformation.OnNewActiveController += onNewActiveController;
        ForceUpdate();
    }

    private void OnDisable()
    {
        // Only unsubscribes if OnEnable fetched the instance.
        if (inputInformation != null)
        {
            inputInformation.OnNewActiveController -= onNewActiveController;
        }
    }

    private void onNewActiveController(Rewired.Controller controller)
    {
        ForceUpdate();
    }

    public void ForceUpdate()
    {
        // With no mappings there is nothing to look up, and the glyph keeps whatever it last
        // showed.
        if (mappingList == null || mappingList.ControllerMappings == null || mappingList.ControllerMappings.Length == 0)
        {
            return;
        }

        // Without an active controller the name is empty and matches no mapping's names, so the
        // first mapping is used. A controller whose name is in no mapping falls back to the first
        // one in the same way.
        string controllerName = inputInformation != null && inputInformation.ActiveController != null ? inputInformation.ActiveController.name : string.Empty;
        ControllerMapping mapping = mappingList.ControllerMappings.FirstOrDefault(m => m.ControllerNames != null && m.ControllerNames.Contains(controllerName))
                                    ?? mappingList.ControllerMappings[0];
        ButtonMapping buttonMapping = mapping.ButtonMappings?.FirstOrDefault(b => b.ButtonType == ButtonToDisplay);
        // If the chosen mapping has no entry for ButtonToDisplay, the images, the text and the
        // event are all left unchanged.
        if (buttonMapping == null)
        {
            return;
        }

        if (icon != null)
        {
            icon.sprite = buttonMapping.Icon;
            icon.color = buttonMapping.IconColorTint;
        }
        if (textField != null)
        {
            textField.color = buttonMapping.TextColorTint;
        }
        if (background != null)
        {
            background.color = buttonMapping.BackgroundColorTint;
        }
        // Raised even when no background image is assigned, so listeners can tint other parts to
        // match the button.
        OnBackgroundColorChanged?.Invoke(buttonMapping.BackgroundColorTint);
    }
}
