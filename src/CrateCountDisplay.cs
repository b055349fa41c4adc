/*
 * Keeps a text label showing how many unopened loot crates the crate manager holds, using a
 * localized format string.
 */
using ZENRIVAN.Games.CrateSystem;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CrateCountDisplay : MonoBehaviour
{
    [SerializeField]
    Text text;

    LootCrateManager crateManager;

    void Start()
    {
        crateManager = LootCrateManager.FindInstance();

        if (crateManager != null)
        {
            crateManager.CrateAdded += OnCrateAdded;
            crateManager.CrateRemoved += OnCrateRemoved;
        }

        OnCrateAdded(null);
    }

    void OnCrateRemoved(LootCrateInstance lootCrateInstance)
    {
        // Removal reuses the add handler because both only recount the crates.
        OnCrateAdded(null);
    }

    void OnEnable()
    {
        // On first activation OnEnable runs before Start sets crateManager, so this refresh only
        // counts on later re-enables.
        OnCrateAdded(null);
    }

    void OnDestroy()
    {
        if (crateManager != null)
        {
            crateManager.CrateAdded -= OnCrateAdded;
            crateManager.CrateRemoved -= OnCrateRemoved;
        }
    }

    void OnCrateAdded(LootCrateInstance obj)
    {
        // Does nothing while no manager was found; the crate argument is ignored.
        if (crateManager != null)
        {
            text.text = string.Format(Loca.Get("Crates/unopened"), crateManager.LootCrates.Count());
        }
    }
}
