/*
 * Blocks the controller trigger on the same object unless every panel in panelsMustBeClosed is
 * collapsed and every panel in panelsMustBeOpened is expanded. It subscribes to each panel's
 * open-state event and re-evaluates on every change. The result is applied one frame later through
 * a coroutine, which adds or removes this component from IgnoreInputRequests only on a transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerTriggerPanelDependancy : MonoBehaviour
{
    private AbstractControllerTrigger trigger;
    [SerializeField]
    private AbstractExpandablePanel[] panelsMustBeClosed;
    [SerializeField]
    private AbstractExpandablePanel[] panelsMustBeOpened;

    private bool ignoring;

    // Start is called before the first frame update
    void Start()
    {
        trigger = GetComponent<AbstractControllerTrigger>();
        // Without a trigger there is nothing to restrict, so no panel events are subscribed.
        if (trigger == null) {
            return;
        }

        foreach (var panelMustBeClosed in panelsMustBeClosed) {
            panelMustBeClosed.OnOpenStateChanged += OnPanelStateChanged;
        }

        foreach (var panelMustBeOpened in panelsMustBeOpened) {
            panelMustBeOpened.OnOpenStateChanged += OnPanelStateChanged;
        }

        CheckIfValid();
    }

    private void OnDestroy() {
        foreach (var panelMustBeClosed in panelsMustBeClosed)
        {
            // Panels may already be destroyed when this object is, so destroyed entries are
            // skipped.
            if (panelMustBeClosed != null) {
                panelMustBeClosed.OnOpenStateChanged -= OnPanelStateChanged;
            }
        }

        foreach (var panelMustBeOpened in panelsMustBeOpened)
        {
            if (panelMustBeOpened != null) {
                panelMustBeOpened.OnOpenStateChanged -= OnPanelStateChanged;
            }
        }
    }

    private void OnPanelStateChanged(bool open) {
        CheckIfValid();
    }

    private void CheckIfValid() {
        bool valid = true;

        //all panels must be closed
        foreach (var panelMustBeClosed in panelsMustBeClosed) {
            if (panelMustBeClosed.IsExpanded) {
                valid = false;
            }
        }

        foreach (var panelMustBeOpened in panelsMustBeOpened) {
            if (!panelMustBeOpened.IsExpanded) {
                valid = false;
            }
        }

        // StartCoroutine cannot run on an inactive object. Panel changes that arrive while
        // inactive are dropped, and the ignore state stays as it was until the next change seen
        // while active.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DefferedInputIgnoreUpdate(valid));
        }
    }

    private IEnumerator DefferedInputIgnoreUpdate(bool valid)
    {
        // Waits one frame before applying. Several queued coroutines each compare against the
        // current ignoring flag, so the add and remove calls stay paired.
        yield return null;
        var oldValue = ignoring;
        ignoring = !valid;
        if (ignoring != oldValue)
        {
            if (ignoring)
            {
                trigger.IgnoreInputRequests.Add(this);
            }
            else
            {
                trigger.IgnoreInputRequests.Remove(this);
            }
        }
    }
}
