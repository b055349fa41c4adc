/*
 * Sets the rect height to the computed building height while keeping its width. It then asks a
 * parent sprite-scale adjuster, if any, to rescale its children; this also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WallBuildingSizeApplier : AbstractBuildingSizeApplier
{
    protected override void ApplySize()
    {
        var height = GetBuildingHeight();

        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
        
        var scaleToSpriteSizeAdjustment = GetComponentInParent<ScaleToSpriteSizeAdjustment>();
        if (scaleToSpriteSizeAdjustment)
        {
            scaleToSpriteSizeAdjustment.RescaleAllChildren();
        }
    }
}
