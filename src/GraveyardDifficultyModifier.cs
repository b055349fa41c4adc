/*
 * At Start, reads the grave-opening count set for the selected mission's loot level and marks that
 * many different graves, chosen at random, as already opened.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GraveyardDifficultyModifier : MonoBehaviour {
    [SerializeField] private LootAmountForLootLevel[] amountsForLootLevel;
    [SerializeField] private LootableGrave[] graves;

    private void Start() {
        var mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;
        ModifyGraves(amountsForLootLevel.Where(t => t.mapLootNiveu == mission.MapSettings.lootNiveu)
            .FirstOrDefault().Amount);
    }

    private void ModifyGraves(int amount)
    {
        var graveList = graves.ToList();
        for (int i = 0; i < amount; i++){
            var random = Random.Range(0, graveList.Count);
            graveList[random].ShowOpened();
            // Removing each picked grave from the working list means no grave is chosen twice.
            graveList.Remove(graveList[random]);
        }
    }
}
