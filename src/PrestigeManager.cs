/*
 * Holds the player's prestige level, keeps it in the encrypted save file and announces changes. It
 * also prices the next prestige in parts. TryUpgrade checks funds, deducts the cost, logs it to
 * analytics, raises the level and then saves and persists the whole game.
 */
using System;
using ZENRIVAN.SaveX;
using UnityEngine;

public class PrestigeManager : MonoBehaviour, ICost, IPrestigeLevel {
    private const string prestigeLevelKey = "prestige_level";
    private int _currentPrestigeLevel;
    [SerializeField] private long basePartPriceForPrestige;
    [SerializeField] private SaveGameManager saveGameManager;
    public int CurrentPrestigeLevel {
        get => _currentPrestigeLevel;
        // Every assignment writes the encrypted save key and raises PrestigeLevelChanged,
        // including the initial load in Start.
        private set {
            _currentPrestigeLevel = value;
            SaveFactory.CryptedSaveFile.SetInt(prestigeLevelKey, _currentPrestigeLevel);
            PrestigeLevelChanged?.Invoke(_currentPrestigeLevel);
        }
    }
    public event Action<int> PrestigeLevelChanged;
    /// <summary>
    /// The cost is rounded up, e.g. base 100 at level 2 gives 2 + 1.2^4 = 4.0736 times 1, so the
    /// cost is 408.
    /// </summary>
    public GameBalance.GameEconomyAmount Cost => new GameBalance.GameEconomyAmount {Parts = (long)Math.Ceiling(basePartPriceForPrestige * PrestigeMultiplicator.ProgressFactor(CurrentPrestigeLevel))};

    public bool TryUpgrade()
    {
        // Funds are checked before anything is deducted, so a failed attempt changes neither the
        // balance nor the level.
        if (!GameBalance.Instance.SufficientFunds(Cost))
        {
            return false;
        }
        GameBalance.GameEconomyAmount amount = GameBalance.Instance.ReduceAmount(Cost);
        GameAnalyticsHelper.Resource(GAResourceFlowType.Sink, "parts", amount.Parts, "prestige", "button");
        ActivateNextPrestige();
        saveGameManager.Save();
        saveGameManager.Persist();
        return true;
    }

    public static PrestigeManager FindInstance()
    {
        return FindObjectOfType<PrestigeManager>();
    }

    void Start()
    {
        // A missing key defaults to level 0.
        CurrentPrestigeLevel = SaveFactory.CryptedSaveFile.GetInt(prestigeLevelKey, 0);
    }

    public void ActivateNextPrestige()
    {
        CurrentPrestigeLevel++;
    }
}
