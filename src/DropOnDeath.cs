/*
 * Drops items where its unit dies: each item with its own chance, but never less than
 * LowestDropChance, or all of them when ForceAllDrops is set.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DropOnDeath : MonoBehaviour
{
    /// <summary>
    /// Serializable so the items array can be edited in the inspector. DropChance is compared
    /// against Random.value, so values from 0 to 1 run from never to nearly always.
    /// </summary>
    [Serializable]
    public class DropItem
    {
        public GameObject Prefab;
        public float DropChance;
    }

    [SerializeField] private DropItem[] items = new DropItem[0];

    /// <summary>
    /// A floor under each item's own chance: an item with DropChance 0.1 and this set to 0.25 drops
    /// when Random.value is below 0.25.
    /// </summary>
    [SerializeField] private float lowestDropChance;

    [SerializeField] private bool forceAllDrops;

    [SerializeField] private float dropRadius = 2f;

    private StupidUnit unit;

    public DropItem[] Items
    {
        get => items;
        set => items = value;
    }

    public float LowestDropChance
    {
        get => lowestDropChance;
        set => lowestDropChance = value;
    }

    public bool ForceAllDrops
    {
        get => forceAllDrops;
        set => forceAllDrops = value;
    }

    /// <summary>
    /// Hooks the death event of a StupidUnit on the same object, and unhooks it on disable, so a
    /// disabled component drops nothing. Without such a unit nothing is hooked and nothing ever
    /// drops.
    /// </summary>
    private void OnEnable()
    {
        unit = GetComponent<StupidUnit>();
        if (unit != null)
        {
            unit.HasDied += OnDied;
        }
    }

    private void OnDisable()
    {
        if (unit != null)
        {
            unit.HasDied -= OnDied;
        }
    }

    private void OnDied()
    {
        if (items == null)
        {
            return;
        }

        foreach (DropItem item in items)
        {
            if (item == null || item.Prefab == null)
            {
                continue;
            }

            // Each item rolls on its own, so several items or none can drop from one death;
            // forceAllDrops skips the roll. Each drop spawns a single copy of the prefab within
            // dropRadius of this object's position.
            if (forceAllDrops || Random.value < Mathf.Max(item.DropChance, lowestDropChance))
            {
                SpawnPrefabsInRadius.SpawnPrefabsPooled(transform.position, 1, new[] { item.Prefab }, dropRadius);
            }
        }
    }
}
