/*
 * Moves the roof up by the building height by setting both its bottom and top offsets to it, which
 * keeps its size. A parent ScaleToSpriteSizeAdjustment then rescales the tiles.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RoofBuildingSizeApplier : AbstractBuildingSizeApplier
{
    protected override void ApplySize()
    {
        float height = GetBuildingHeight();

        rectTransform.offsetMin = new Vector2(0, height);
        rectTransform.offsetMax = new Vector2(0, height);

        //Apply any tiles
        var adjustment = GetComponentInParent<ScaleToSpriteSizeAdjustment>();
        if (adjustment)
        {
            adjustment.RescaleAllChildren();
        }
    }
}
