/*
 * Base for components that offer one equippable per wave. The pick is random but reproducible,
 * drawn from a list of candidates that leaves out anything already in the player's inventory and
 * the subclass's restricted item.
 */
using System.Linq;
using UnityEngine;

public abstract class RandomEquippableForDay : MonoBehaviour {
    [SerializeField]
    protected int seedOffset;

    [Header("Player inventory")]
    [SerializeField]
    protected Inventory playerInventory;

    [SerializeField]
    protected AbstractScriptableObjectList equippablesToChoseFrom;

    protected RAGameManager manager;

    protected virtual void Start() {
        manager = RAGameManager.FindInstance();
    }

    public IEquipable GetItemForCurrentWave() {
        // just making sure that manager exists and is there!
        if (manager == null) {
            // Covers calls made before Start has run.
            manager = RAGameManager.FindInstance();
        }
        IEquipable[] selectableEquippables = equippablesToChoseFrom
            .Objects<IEquipable>()
            .Where(t => !(playerInventory.EquipablesInInventory.Contains(t) || t == restrictedItem)).ToArray();

        // Returns null when every candidate is owned or restricted.
        if (selectableEquippables.Length == 0) {
            return null;
        }

        // The seed is the run seed plus the wave number plus seedOffset, so the same wave in the
        // same run always gives the same index, and different offsets let sibling components pick
        // independently.
        int randomIndex = new RandomNumberGeneration.Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + manager.WaveInfo.WaveNumber + seedOffset)
            .Next(0, selectableEquippables.Length);

        return selectableEquippables[randomIndex];
    }

    protected abstract IEquipable restrictedItem { get; }
}
