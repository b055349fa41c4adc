/*
 * Holds loot GameObjects gathered by a character and releases them. When the attached IDamagable
 * becomes completely damaged, all loot is scattered around the current position. At the start of
 * each wave preparation, and on ResetLootSack, the remaining objects go back to the DDPool
 * instead. Events report each addition and each scattered drop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LootSack : MonoBehaviour
{
    private readonly List<GameObject> lootInventory = new List<GameObject>();

    public IReadOnlyList<GameObject> LootInventory => lootInventory;

    private RAGameManager gameManager;
    private IDamagable myDamagable;

    public event Action<GameObject> AddedLoot;
    public event Action<GameObject> DroppedLoot;

    private void Start()
    {
        myDamagable = GetComponent<IDamagable>();
        if (myDamagable != null)
        {
            // Both subscriptions made here are removed in OnDestroy.
            myDamagable.ReceivedDamage += OnHealthChanged;
        }

        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.BeginPrepareWave += OnBeginPrepareWave;
        }
    }

    public void AddLootToInventory(GameObject loot)
    {
        lootInventory.Add(loot);
        AddedLoot?.Invoke(loot);
    }

    private void OnHealthChanged(IDamagable subject, Damage damage)
    {
        if (!myDamagable.IsCompletelyDamaged)
        {
            return;
        }
        var pos = transform.position;
        // Iterates a copy because dropLoot removes entries from the list.
        foreach (var l in lootInventory.ToArray())
        {
            dropLoot(pos, l);
        }

        // After the drops the list is already empty, so this only clears it.
        ResetLootSack();
    }

    private void dropLoot(Vector3 pos, GameObject l)
    {
        // Removed before the null check so destroyed entries also leave the list.
        lootInventory.Remove(l);

        if (l == null || l.Equals(null))
        {
            return;
        }
        
        l.SetActive(true);
        DroppedLoot?.Invoke(l);
        // Scattered within a radius of 6 around the drop position.
        SpawnPrefabsInRadius.ExplodeObjectToRandomPosition(l, pos, 6f, false);
    }

    public void DropRandomLoot()
    {
        var count = lootInventory.Count;
        if (count == 0)
        {
            return;
        }

        var randomIndex = UnityEngine.Random.Range(0, count);
        var l = lootInventory[randomIndex];
        dropLoot(transform.position, l);
    }

    public void RemoveSpecificLoot(GameObject loot)
    {
        if (!lootInventory.Contains(loot))
        {
            return;
        }
        // Only loot held by this sack is returned to the pool.
        GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(loot.transform);
        lootInventory.Remove(loot);
    }

    private void OnBeginPrepareWave(int i)
    {
        ResetLootSack();
    }

    public void ResetLootSack()
    {
        foreach (GameObject l in lootInventory)
        {
            GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(l.transform);
        }

        lootInventory.Clear();
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.BeginPrepareWave -= OnBeginPrepareWave;
        }

        if (myDamagable != null)
        {
            myDamagable.ReceivedDamage -= OnHealthChanged;
        }
    
    }
}
