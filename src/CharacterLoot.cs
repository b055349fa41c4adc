/*
 * Tracks the currency value of items a character's loot sack gains or drops. Each change adjusts
 * this character's TemporaryCharacterLoot, which counts only Parts, and the shared
 * GameBalance.TemporaryBalance, which counts Parts and Food. The per-character tally is reset when
 * the game manager begins preparing a wave; subscriptions are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterLoot : MonoBehaviour
{
    private GameBalance gameBalance;
    private RAGameManager gameManager;
    [SerializeField] private LootSack lootSack;
    public GameBalance.GameEconomyAmount TemporaryCharacterLoot;

    private void Start()
    {
        gameBalance = GameBalance.Instance;
        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.BeginPrepareWave += OnBeginPrepareWave;
        }

        // Without a loot sack only the wave reset is wired up, and the loot tally stays at its
        // reset value.
        if (lootSack == null)
        {
            return;
        }

        lootSack.AddedLoot += TryAddAmount;
        lootSack.DroppedLoot += TryDeleteAmount;
    }

    private void TryAddAmount(GameObject currencyItem)
    {
        // Items with no ScrapItem count as an empty amount, so they change nothing.
        var value = currencyItem.GetComponent<ScrapItem>()?.CurrencyAmount ?? new GameBalance.GameEconomyAmount();
        TemporaryCharacterLoot.Parts += value.Parts;
        // The balance is read, changed and assigned back as a whole, so the TemporaryBalance
        // assignment carries the new totals.
        var n = gameBalance.TemporaryBalance;
        n.Parts += value.Parts;
        n.Food += value.Food;
        gameBalance.TemporaryBalance = n;
    }

    private void TryDeleteAmount(GameObject currencyItem)
    {
        var value = currencyItem.GetComponent<ScrapItem>()?.CurrencyAmount ?? new GameBalance.GameEconomyAmount();
        // Mirrors TryAddAmount; the totals can go below zero if an item is dropped that was never
        // added.
        TemporaryCharacterLoot.Parts -= value.Parts;
        var n = gameBalance.TemporaryBalance;
        n.Parts -= value.Parts;
        n.Food -= value.Food;
        gameBalance.TemporaryBalance = n;
    }

    private void OnBeginPrepareWave(int i)
    {
        TemporaryCharacterLoot = new GameBalance.GameEconomyAmount();
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.BeginPrepareWave -= OnBeginPrepareWave;
        }

        if (lootSack != null)
        {
            lootSack.AddedLoot -= TryAddAmount;
            lootSack.DroppedLoot -= TryDeleteAmount;
        }
    }
}
