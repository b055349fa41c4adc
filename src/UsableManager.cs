/*
 * Tracks the scene's usables and keeps at most one of them active by toggling their GameObjects.
 * Start finds every usable without IgnoreUsableGrouping and switches them all off. ActivateUsable
 * only acts while a wave runs. It turns off the current usable, then enables and selects the new
 * one. Selecting an AutoUsable raises no ActiveUsableChanged and hands selection back to the
 * previous non-auto usable.
 */
using System;
using System.Linq;
using UnityEngine;

public class UsableManager : MonoBehaviour
{
    public event Action ActiveUsableChanged;
    public event Action UsableDeselected;

    private RAGameManager gameManager;

    public Usable[] Usables { get; private set; } = new Usable[0];

    public Usable CurrentActiveUsable { get; private set; }

    #region UnityMethods

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        findAllUsables();
    }

    #endregion

    private void findAllUsables()
    {
        var foundUsables = FindObjectsOfType<Usable>()
            .Where(t => !t.GetComponent<IgnoreUsableGrouping>());

        // Merging with the existing array keeps any usables collected earlier, and duplicates are
        // dropped.
        Usables = foundUsables
            .Union(Usables)
            .Distinct()
            .ToArray();

        DeactivateAllUsables();
        CurrentActiveUsable = null;
    }

    public void DeactivateAllUsables()
    {
        foreach (var usableToDeactivate in Usables) {
            DeactivateUsable(usableToDeactivate);
        }
    }

    public void ActivateUsable(Usable usableToUse)
    {
        if(!gameManager.WaveInfo.IsWaveRunning) {
            return;
        }
        
        var former = CurrentActiveUsable;
        // Clears CurrentActiveUsable and raises UsableDeselected for the old usable before the new
        // one is set.
        DeactivateUsable(CurrentActiveUsable);
        usableToUse.gameObject.SetActive(true);
        usableToUse.Selected();
        CurrentActiveUsable = usableToUse;

        var is_auto = usableToUse is AutoUsable;
        if (!(usableToUse is AutoUsable)) {
            if (ActiveUsableChanged != null) {
                ActiveUsableChanged();
            }
        }

        // The recursive call first deactivates the auto usable, so its GameObject is switched off
        // again and former becomes current once more.
        if (is_auto && former != null && !(former is AutoUsable)) {
            ActivateUsable(former);
        }
    }

    public void DeactivateUsable(Usable usableToDeactivate)
    {
        // Also covers the first activation, when no usable is current yet.
        if (usableToDeactivate == null || usableToDeactivate.gameObject == null) {
            return;
        }

        usableToDeactivate.gameObject.SetActive(false);
        // Non-current usables are still switched off, but only the current one raises
        // UsableDeselected.
        if (CurrentActiveUsable != usableToDeactivate) {
            return;
        }

        CurrentActiveUsable = null;

        if (UsableDeselected != null) {
            UsableDeselected();
        }
    }
}
