/*
 * Turns on the first active child Toggle each time this object is enabled and turns every child
 * Toggle off, inactive ones included, when it is disabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SelectFirstAvailableToggleOnEnable : MonoBehaviour
{
    private Toggle[] toggles;

    private void OnEnable()
    {
        // Without the includeInactive argument, only toggles in active objects are returned.
        toggles = GetComponentsInChildren<Toggle>();

        selectFirst();
    }

    private void selectFirst()
    {
        Toggle first = toggles.FirstOrDefault();

        if (first == null) return;

        first.isOn = first.gameObject.activeInHierarchy;
    }

    private void OnDisable()
    {
        // Passing true also reaches toggles in inactive children, so none stays on for the next
        // enable.
        toggles = GetComponentsInChildren<Toggle>(true);

        if (toggles == null) return;

        foreach (var t in toggles)
        {
            t.isOn = false;
        }
    }
}
