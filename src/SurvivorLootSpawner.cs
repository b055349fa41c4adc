/*
 * Once the house spawner finishes, and only if ForceSurvivor is set, picks one random
 * LootableHouse whose map piece holds a SurvivorHouseLootRepresentation and which lies more than
 * 10 units from the truck spawn. It chooses the survivor settings matching the map's loot level
 * and a skin, activates that piece's zombie spawn points, fills the house with food and shows the
 * waiting survivor. Looting that house instantiates the survivor at its door. OnDoCleanup fires on
 * every exit path, so the representations that were not chosen are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MapGeneration;
using UnityEngine;

public class SurvivorLootSpawner : AbstractTruckDistanceBasedSpawner
{
   public bool ForceSurvivor { get; set; }

   [SerializeField] private AbstractScriptableObjectList availableSkins;
   private LootableHouse currentSelectedHouse;

   private CharacterSkinDefinition currentSelectedSkin;

   [SerializeField] private SurvivorForLootLevel[] survivorForLootLevels;

   [SerializeField] private GameObject foodItem;
   private LootableHouseSpawner houseSpawner;
   [SerializeField] private GameObject survivorLoot;
   private SurvivorForLootLevel selectedSurvivor;
   public event Action OnDoCleanup;


   protected override  void Awake()
   {
      base.Awake();
      houseSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootableHouseSpawner>();
      houseSpawner.FinishedSpawning += PrepareSurvivorHouse;
   }

   private void OnDestroy()
   {
      if (houseSpawner != null)
      {
         houseSpawner.FinishedSpawning -= PrepareSurvivorHouse;
      }
   }

   void PrepareSurvivorHouse()
   {
      // ForceSurvivor is reset only after a successful setup; if no house qualifies, it stays set.
      if (!ForceSurvivor)
      {
         OnDoCleanup?.Invoke();
         return;
      }

      var validLootableHouses = FindValidLootlableHouses();

      if (validLootableHouses.Length == 0)
      {
         OnDoCleanup?.Invoke();
         return;
      }

      var selectedIndex = MapGeneratorRandomInstance.Next(0, validLootableHouses.Length);
      currentSelectedHouse = validLootableHouses[selectedIndex];

      var selectedMission = RAGameManager.FindInstance().MissionManager.SelectedMission;
      var selectedMapMission = selectedMission as IMapMission;
      selectedSurvivor = survivorForLootLevels.FirstOrDefault(t => t.lootLevel == selectedMapMission.MapSettings.lootNiveu);

      var characterobject =
         currentSelectedHouse.transform.GetComponentInParent<CompositePrefab>()
            .GetComponentInChildren<SurvivorHouseLootRepresentation>();

      determineSkin();
      
      foreach (var spawnpoint in characterobject.ZombieSpawnPoints)
      {
         spawnpoint.IsActive = true;
      }
      
      currentSelectedHouse.Looted += spawnSelectedSurvivor;
      var containedFoodPrefabs = new List<GameObject>();
      // A numberOfFood of 3 replaces the house's contents with three foodItem entries, each
      // dropped separately when the house is looted.
      for (int i = 0; i < selectedSurvivor.numberOfFood; i++)
      {
         containedFoodPrefabs.Add(foodItem);
      }
      currentSelectedHouse.ContainedPrefabs = containedFoodPrefabs.ToArray();
      
      characterobject.DisplaySurvivor(currentSelectedSkin, currentSelectedHouse);

      if (ForceSurvivor)
      {
         ForceSurvivor = false;
      }
      
      OnDoCleanup?.Invoke();
   }

   private void determineSkin()
   {
      // In the tutorial the skin comes from the marker on the house's parent; otherwise a random
      // free skin is used.
      if (GameObjectSingleton<TutorialManager>.Instance.Active)
      {
         var marker = 
            currentSelectedHouse.GetComponentInParent<TutorialHouseSpawnMarker>();
         
         currentSelectedSkin = marker.CharacterSkin;
         return;
      }

      currentSelectedSkin = SkinSelecterHelper.GetRandomFreeSkin(selectedSurvivor.availableSkins, false);
   }

   private void spawnSelectedSurvivor(ProgressLootable obj)
   {
      // Uses the skin chosen during preparation, so the spawned survivor matches the one that was
      // displayed.
      var characterobject = Instantiate(selectedSurvivor.SurvivorPrefab, currentSelectedHouse.DoorPosition,
         Quaternion.identity);
      characterobject.GetComponentInChildren<SurvivorSpawnLoot>()
         .SpawnCharacterWithForcedSkin(currentSelectedSkin);
   }

   private LootableHouse[] FindValidLootlableHouses()
   {
      var validHouses =
         FindObjectsOfType<LootableHouse>().Where(t =>
            t.transform.GetComponentInParent<CompositePrefab>().GetComponentInChildren<SurvivorHouseLootRepresentation>() !=
            null).ToArray().Where(s => Vector2.Distance(s.Position, truckSpawn.position) > 10).ToArray();


      if (GameObjectSingleton<TutorialManager>.Instance.Active)
      {
         // The tutorial narrows the list to houses whose map piece carries a
         // TutorialHouseSpawnMarker.
         validHouses = validHouses.Where(t => TutorialHouseSpawnMarker.ContainsMarker(
            t.GetComponentInParent<CompositePrefab>().transform, true)).ToArray();
      }
      
      return validHouses;
   }
}
