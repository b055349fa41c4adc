/*
 * Base icon backed by a Unity Button that tracks selection and equipped flags and punches its
 * selection image's scale when it becomes selected. Selectable gates both the button and
 * ShowSelection. The Try methods pair the shared visual update with the subclass Select, Highlight
 * and Deselect behaviour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractSelectableIcon : MonoBehaviour
{
    public Button MyButton;

    [SerializeField] private float selectionScalePunchFactor;
    [SerializeField] private float selectionScalePunchDuration;
    [SerializeField] protected Image selectionImageField;

    public Transform bubbleAnchorPoint;
    private Vector3 originalSelectedScale;
    [HideInInspector] public bool Equipped; 
    private bool selectable = true;
    [HideInInspector] public bool Selected;
    
    public bool Selectable
    {
        get => selectable;
        set
        {
            selectable = value;
            if (MyButton != null)
            {
                MyButton.interactable = selectable;
            }
        } 
    }
    
    protected virtual void Awake()
    {
        if (selectionImageField != null)
        {
            // The starting scale is cached so each punch restarts from it rather than from a
            // mid-punch scale.
            originalSelectedScale = selectionImageField.transform.localScale;
        }
    }


    public void ApplyEquippedState(bool _equipped)
    {
        Equipped = _equipped;
        // Re-applies the current Selected value, which plays no punch because nothing changes, but
        // forces it false when the icon is not selectable.
        ShowSelection(Selected);
    }

    public void TryToSelect()
    {
        if (!Selectable) { return; }
        
        Select();
    }

    public void TryToHighlight()
    {
        ShowSelection(true);
        Highlight();
    }

    public void TryToDeselect()
    {
        ShowSelection(false);
        Deselect();
    }

    public abstract void Select();
    public abstract void Highlight();
    public abstract void Deselect();

    public void ShowSelection(bool _selected)
    {
        if (!Selectable)
        {
            _selected = false;
        }
        
        // Punches only on a change from unselected to selected. With an original scale of 1 and a
        // factor of 0.2, the punch vector is 0.2 on each axis.
        if (_selected && !Selected && selectionImageField != null)
        {
            selectionImageField.transform.DOKill();
            selectionImageField.transform.localScale = originalSelectedScale;
            selectionImageField.transform.DOPunchScale(originalSelectedScale*selectionScalePunchFactor, 
                selectionScalePunchDuration, 0, 0f);
        }
        Selected = _selected;
    }

    public virtual void Refresh() { }
}
