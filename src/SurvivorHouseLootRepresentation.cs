using MapGeneration;
using UnityEngine;

public class SurvivorHouseLootRepresentation : MonoBehaviour
{
   [SerializeField] private SpriteRenderer character;
   [SerializeField] private GameObject characterContainer;
   [SerializeField] private LootableHouseFeedback houseFeedback;
   private LootableHouse myHouse;
   private SurvivorLootSpawner lootSpawner;
   private bool occupied;
   [SerializeField] private Transform ZombieSpawnsContainer;


   private void Start()
   {
      lootSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorLootSpawner>();

      if (lootSpawner != null)
      {
         lootSpawner.OnDoCleanup += OnSpawnedSurvivorLoot;
      }
   }

   private void OnDestroy()
   {
      if (lootSpawner != null)
      {
         lootSpawner.OnDoCleanup -= OnSpawnedSurvivorLoot;
      }

      if (myHouse != null)
      {
         myHouse.Looted -= HideSurvivor;
      }
   }

   private void OnSpawnedSurvivorLoot()
   {
      // PrepareSurvivorHouse calls DisplaySurvivor before raising OnDoCleanup, so the chosen
      // representation survives the broadcast.
      if (!occupied)
      {
         RemoveAndCleanup();
      }
   }

   /// <summary>
   /// Searched again on each access.
   /// </summary>
   public InitialLurkingZombieSpawnpoint[] ZombieSpawnPoints =>
      ZombieSpawnsContainer.GetComponentsInChildren<InitialLurkingZombieSpawnpoint>();

   public void DisplaySurvivor(CharacterSkinDefinition currentSelectedSkin, LootableHouse currentSelectedHouse)
   {
      occupied = true;
      character.sprite = currentSelectedSkin.CharacterSkin;
      characterContainer.SetActive(true); 
      myHouse = currentSelectedHouse;
      myHouse.Looted += HideSurvivor;
      // The house's Looted event later triggers HideSurvivor, and OnDestroy detaches it.
      houseFeedback.UseHelpBanner = true;
   }
   
   private void HideSurvivor(ProgressLootable obj)
   {
      RemoveAndCleanup();
   }

   public void RemoveAndCleanup()
   {
      Destroy(characterContainer);
      Destroy(gameObject);
   }
}
