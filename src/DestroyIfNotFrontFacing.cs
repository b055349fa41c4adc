/*
 * Decides once, at Start, whether this object stays, based on how high the composite pivot sits
 * inside the parent BorderPlacementGenerator's world rect.
 */
using MapGeneration;
using UnityEngine;

public class DestroyIfNotFrontFacing : MonoBehaviour
{
    [SerializeField] private RectTransform compositePivot;
    [SerializeField] private bool noAutoResolveComposite;
    
    private const float notFrontFacingPercentageThreshhold = 0.4f;

    private void Start()
    {
        var placer = GetComponentInParent<BorderPlacementGenerator>();

        // Without a pivot or a placer, nothing is destroyed and this component stays.
        if (compositePivot == null || placer == null) return;

        var worldRect = placer.GetComponent<RectTransform>().GetWorldRect();

        var placerHeight = worldRect.yMax - worldRect.yMin;

        // Measures the pivot's bottom edge as a fraction of the placer height. For example, 3
        // units up a 10-unit rect gives 0.3, which is at most 0.4, so only this component is
        // removed; above 0.4, the whole object goes.
        if ((compositePivot.GetWorldRect().yMin - worldRect.yMin) / placerHeight <=
            notFrontFacingPercentageThreshhold)
        {
            Destroy(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
