/*
 * Shows a highlight object while the button is selected or hovered. The selected flag makes
 * selection win: pointer enter and exit toggle the object only when nothing is selected, so moving
 * the pointer off a selected button leaves the highlight on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageSwapButtonAnimation : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private GameObject obj;

    private Button button;
    private bool selected = false;

    private void OnEnable()
    {
        button = GetComponent<Button>();
        obj.SetActive(false);
        selected = false;
    }
    
    public void OnSelect(BaseEventData eventData)
    {
        obj.SetActive(true);
        selected = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        obj.SetActive(false);
        selected = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!selected)
            obj.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!selected)
            obj.SetActive(false);
    }
}
