/*
 * Marks a button as a candidate for default controller selection, ranked by priority. It counts as
 * selectable only when it is active in the hierarchy and its canvas group, the assigned one or
 * else the nearest parent, is interactable and blocks raycasts.
 */
using UnityEngine;

public class DefaultControllerButton : MonoBehaviour
{
    [SerializeField] int priority;
    public int Priority => priority;

    [SerializeField] CanvasGroup forcedParentCanvas;

    public bool IsSelectable()
    {
        if (!gameObject.activeInHierarchy)
            return false;

        CanvasGroup canvasGroup = forcedParentCanvas;

        if (canvasGroup == null)
        {
            canvasGroup = GetComponentInParent<CanvasGroup>();
        }

        if (canvasGroup != null)
        {
            if (!canvasGroup.interactable || !canvasGroup.blocksRaycasts)
            {
                return false;
            }
        }

        return true;
    }
}
