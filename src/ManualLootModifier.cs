/*
 * Returns the loot amount set in the inspector for the selected map mission's loot level, taking
 * the first entry whose level matches.
 */
using System.Linq;
using MapGeneration;
using UnityEngine;

public class ManualLootModifier : MonoBehaviour, ILootModifier
{
    [SerializeField]
    private LootAmountForLootLevel[] lootamounts;

    public int ModifyLoot()
    {
        var mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;

        var amount = lootamounts.Where(t => t.mapLootNiveu == mission.MapSettings.lootNiveu).FirstOrDefault();

        return amount.Amount;
    }
}
