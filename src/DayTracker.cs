/*
 * Records what the player gained during each mission and hands it to a day-tracking store.
 * Selecting a mission remembers the mission and the current wave number, then snapshots the
 * contents of the item, power and weapon inventories as a baseline. When the mission finishes, or
 * the game ends while a mission is tracked, the baseline is subtracted from the current
 * inventories. The difference is stored together with the parts total and the characters. The
 * baselines are taken again after each save and at the start of each wave's preparation, so each
 * record only covers gains since the last snapshot.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DayTracker : MonoBehaviour
{
    RAGameManager gameManager;
    [SerializeField]
    Inventory itemInventory;
    /// <summary>
    /// Baseline snapshots. They start empty so that a save before any snapshot records the whole
    /// inventory.
    /// </summary>
    BaseItemDefinition[] oldBaseItems = new BaseItemDefinition[0];
    int currentTrackedDay;
    [SerializeField]
    MissionSelectionManager missionManager;
    /// <summary>
    /// Set only by mission selection and cleared after each save, so it shows whether a mission is
    /// being tracked.
    /// </summary>
    IMission currentTrackedMission = null;
    SpecialPowerDefinition[] oldPowers = new SpecialPowerDefinition[0];
    InventoryWeapon[] oldWeapons = new InventoryWeapon[0];
    [SerializeField]
    Inventory powerInventory;
    [SerializeField]
    DayTrackingPersistency trackingPersistency;
    [SerializeField]
    Inventory weaponInventory;
    [SerializeField]
    WeaponTypeSpecification[] weaponsToIgnore;
    int CurrentDay
    {
        get
        {
            return gameManager.WaveInfo.WaveNumber;
        }
    }

    void Awake()
	{
        gameManager = RAGameManager.FindInstance();
        gameManager.BeginPrepareWave += OnBeginPrepareWave;
        gameManager.OnMissionSelected += OnMissionSelected;
        gameManager.MissionFinished += SaveCurrentState;
        gameManager.BeginGameFinished += OnGameFinished;
	}

	/// <summary>
	/// The null check only guards the case where the manager was never assigned. Otherwise all four
	/// handlers are detached again.
	/// </summary>
	void OnDestroy()
	{
        if (gameManager == null)
        {
            return;
        }
        gameManager.BeginPrepareWave -= OnBeginPrepareWave;
        gameManager.OnMissionSelected -= OnMissionSelected;
        gameManager.MissionFinished -= SaveCurrentState;
        gameManager.BeginGameFinished -= OnGameFinished;
    }

	void SaveCurrentState()
    {
        if (currentTrackedMission != null)
        {
            saveCachedDay();
            // Gains are filed one wave number lower than the current one, for example wave 5 gives
            // day 4. The forced mission is instead filed under the day captured at selection.
            var day = CurrentDay - 1;
            // Except is a set difference, so a definition already in the baseline is left out even
            // if another copy was gained, and duplicates gained during the mission are recorded
            // once.
            var currentItems = itemInventory.EquipablesInInventory.OfType<BaseItemDefinition>().Except(oldBaseItems).ToArray();
            trackingPersistency.AddItemsForDay(day, currentItems);
            var currentPowers = powerInventory.EquipablesInInventory.OfType<SpecialPowerDefinition>().Except(oldPowers).ToArray();
            trackingPersistency.AddPowerForDay(day, currentPowers);
            var currentWeapons = weaponInventory.EquipablesInInventory.OfType<InventoryWeapon>()
                .Where(w => !weaponsToIgnore.Contains(w.BuildInformation.WeaponType)).Except(oldWeapons).ToArray();
            trackingPersistency.AddWeaponForDay(day, currentWeapons);
            // The stored parts value is the permanent balance plus the temporary one, for example
            // 40 + 5 gives 45.
            trackingPersistency.AddPartsForDay(day, GameBalance.Instance.PartsBalance.Amount + GameBalance.Instance.TemporaryBalance.Parts);
            trackingPersistency.AddCharactersForDay(day, RunStateFactory.Instance.Characters);
        }
        // Runs even when no mission was tracked, so the next record starts from the inventory as
        // it is now.
        ResetItemLists();
        currentTrackedMission = null;
    }

    private void OnGameFinished(bool win)
    {
        // The early return keeps a game end outside a mission from also resetting the baselines.
        if (currentTrackedMission == null)
        {
            return;
        }
        SaveCurrentState();
    }

    void OnMissionSelected()
    {
        currentTrackedMission = missionManager.SelectedMission;
        currentTrackedDay = CurrentDay;
        ResetItemLists();
    }

    void saveCachedDay()
    {
        trackingPersistency.AddForcedMissionForDay(currentTrackedDay, currentTrackedMission);
    }

    void ResetItemLists()
    {
        oldBaseItems = itemInventory.EquipablesInInventory.OfType<BaseItemDefinition>().ToArray();
        oldPowers = powerInventory.EquipablesInInventory.OfType<SpecialPowerDefinition>().ToArray();
        oldWeapons = weaponInventory.EquipablesInInventory.OfType<InventoryWeapon>().ToArray();
    }

    void OnBeginPrepareWave(int i)
    {
        ResetItemLists();
    }
}
