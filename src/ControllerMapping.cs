/*
 * Serializable per-controller button settings: each ButtonFunction gets an icon and tints.
 * Inspector buttons (Odin) add mappings for any enum values still missing and sort the list by
 * enum value.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class ButtonMapping
{
    public ButtonFunction ButtonType;
    public Sprite Icon;
    public Color BackgroundColorTint;
    [HideInInspector]
    public Color TextColorTint = Color.white;
    [HideInInspector]
    public Color IconColorTint = Color.white;

    /// <summary>
    /// Text and icon tints are hidden in the inspector, so this button is how they are reset to
    /// white; the background becomes grey.
    /// </summary>
    [Button]
    public void SetDefaultColors()
    {
        TextColorTint = Color.white;
        IconColorTint = Color.white;
        BackgroundColorTint = Color.grey;
    }
}

[CreateAssetMenu(fileName = "ControllerMapping", menuName = "ControllerMapping")]
public class ControllerMapping : ScriptableObject
{
    public string[] ControllerNames;
    public List<ButtonMapping> ButtonMappings;

    /// <summary>
    /// Appends one mapping with default colors for each enum value not yet in the list and leaves
    /// existing entries, duplicates included, unchanged. It walks 0 to count-1, so it covers the
    /// enum only if its values run contiguously from 0.
    /// </summary>
    [Button]
    private void AddMissing()
    {
        List<ButtonFunction> existing = new List<ButtonFunction>();
        List<ButtonFunction> newButtonMappings = new List<ButtonFunction>();
        int count = System.Enum.GetNames(typeof(ButtonFunction)).Length;
        foreach (var buttonMapping in ButtonMappings)
        {
            existing.Add(buttonMapping.ButtonType);
        }
        for (int i = 0; i < count; i++)
        {
            var button = (ButtonFunction)i;
            if (!existing.Contains(button))
            {
                newButtonMappings.Add(button);
            }
        }
        foreach (var button in newButtonMappings)
        {
            ButtonMapping mapping = new ButtonMapping();
            mapping.ButtonType = button;
            mapping.SetDefaultColors();
            ButtonMappings.Add(mapping);
        }
    }

    [Button]
    private void Sort()
    {
        // Orders by the enum's numeric value and replaces the list with the sorted copy.
        ButtonMappings = ButtonMappings.OrderBy(t => t.ButtonType).ToList();
    }
}
