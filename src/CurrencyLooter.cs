/*
 * Lets a primary click collect currency loot. The click becomes a world position, and a 2D point
 * query finds the loot under it. Each piece found is looted into the LootSack of the living team
 * survivor nearest the click. A prioritized layer mask is searched first; the normal mask is
 * searched only when that finds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CurrencyLooter : MonoBehaviour
{
    LootItemSpawner _currencyItemSpawner;

    WorldMouseClicker worldMouseClicker;

    SurvivorManager survivorSpawner;


    [SerializeField]
    LayerMask normalLootMask;

    [SerializeField]
    LayerMask prioritizedLootMask;

    public event Action StartingLootingCurrency;

    void Awake()
    {
        worldMouseClicker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WorldMouseClicker>();

        survivorSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorManager>();
    }

    void Update()
    {
        if (!worldMouseClicker.TryGetWorldPosition(out var pos, ClickerInputType.PrimaryButton))
        {
            return;
        }

        ClickToLootCurrency(pos);
    }

    public void ClickToLootCurrency(Vector3 pos)
    {
        var loots = LootAtPosition(pos);

        if (loots.Length == 0)
        {
            return;
        }

        // Fires once loot is found, even if no survivor is then available.
        StartingLootingCurrency?.Invoke();

        // Filters destroyed Unity objects through Equals(null) as well as plain nulls. Among the
        // rest it takes the survivor at the shortest straight-line distance to the click.
        var survivor = survivorSpawner.AliveSurvivorsInTeam.Where(s => s != null && !s.Equals(null)).OrderBy(s => Vector3.Distance(s.Position, pos)).FirstOrDefault();

        if (survivor == null)
        {
            return;
        }

        foreach (var loot in loots)
        {
            loot.Loot(survivor.GetComponent<LootSack>());
        }
    }

    public AbstractCurrencyLoot[] LootAtPosition(Vector3 pos)
    {
        AbstractCurrencyLoot[] loots = checkForCurrency(pos, prioritizedLootMask.value);

        if (loots.Length != 0)
        {
            return loots;
        }

        return checkForCurrency(pos, normalLootMask.value);
    }

    static AbstractCurrencyLoot[] checkForCurrency(Vector3 pos, LayerMask layerMask)
    {
        // A zero-direction ray acts as a point query, returning every collider in the mask at pos.
        RaycastHit2D[] raycastHit2D = Physics2D.RaycastAll(pos, Vector2.zero, 10f, layerMask);

        List<AbstractCurrencyLoot> foundLoots = new();

        foreach (var h in raycastHit2D)
        {
            AbstractCurrencyLoot currency = h.collider.GetComponent<AbstractCurrencyLoot>();

            if (currency == null)
            {
                continue;
            }

            // Only loot that also implements ProgressLootable qualifies. Loot currently blocked
            // for the player is skipped.
            if (currency is not ProgressLootable)
            {
                continue;
            }

            if (currency is IPlayerLootBlock {IsBlockedForPlayer: true})
            {
                continue;
            }

            foundLoots.Add(currency);
        }

        return foundLoots.ToArray();
    }
}
