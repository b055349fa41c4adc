/*
 * Points the GlyphDisplay on this object at the button for basic ability 1 or 2 and refreshes it.
 */
using UnityEngine;

public class BasicAbilityGlyph : MonoBehaviour
{
    private static ButtonFunction[] buttonFunctions = new ButtonFunction[] {
        ButtonFunction.Button_BasicAbility1,
        ButtonFunction.Button_BasicAbility2
    };

    public void Setup(int index)
    {
        var glyphDisplay = GetComponent<GlyphDisplay>();
        // The index is 1-based: 1 maps to the first entry and 2 to the second. Any other value
        // falls outside the array and throws IndexOutOfRangeException.
        glyphDisplay.ButtonToDisplay = buttonFunctions[index - 1];
        glyphDisplay.ForceUpdate();
    }
}
