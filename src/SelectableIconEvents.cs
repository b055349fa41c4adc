/*
 * Forwards UI selection and pointer hover events to an AbstractSelectableIcon. Select and pointer
 * enter highlight it only when the icon reports Selectable or ignoreSelectableStatus is set, while
 * deselect and pointer exit always ask it to deselect.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectableIconEvents : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private AbstractSelectableIcon selectableIcon;
    [SerializeField] private bool ignoreSelectableStatus;

    private bool selected;

    public void OnSelect(BaseEventData eventData)
    {
        if (!selectableIcon.Selectable && !ignoreSelectableStatus)
        {
            return;
        }

        selectableIcon.TryToHighlight();
        selected = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        // There is no Selectable check here, so an icon that became unselectable while highlighted
        // still gets deselected.
        selectableIcon.TryToDeselect();
        selected = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!selectableIcon.Selectable && !ignoreSelectableStatus)
        {
            return;
        }

        selectableIcon.TryToHighlight();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        selectableIcon.TryToDeselect();
    }
}
