/*
 * Selectable icon that subclasses extend with setting and removing a permanent highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractSlotIcon : AbstractSelectableIcon
{
    public abstract void SetPermanentHighlight();
    public abstract void RemovePermanentHighlight();
}
