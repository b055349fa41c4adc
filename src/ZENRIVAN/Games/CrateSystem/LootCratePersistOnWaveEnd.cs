/*
 * Loads saved loot crates when the scene starts and saves them again after each won wave, using
 * the game manager's WaveWon event.
 */
using UnityEngine;

namespace ZENRIVAN.Games.CrateSystem
{
    public class LootCratePersistOnWaveEnd : MonoBehaviour
    {
        private RAGameManager gameManager;
        private LootCrateManager lootCrateManager;

        private void Start()
        {
            lootCrateManager = LootCrateManager.FindInstance();
            gameManager = RAGameManager.FindInstance();
            gameManager.WaveWon += GameManager_WaveWon;
            // The handler is subscribed before loading, so any wave-win event can only save an
            // already-loaded set.
            lootCrateManager.Load();
        }

        private void OnDestroy()
        {
            // Uses Unity's null check, so an already destroyed manager is skipped.
            if (gameManager)
            {
                gameManager.WaveWon -= GameManager_WaveWon;
            }
        }

        private void GameManager_WaveWon(int obj)
        {
            lootCrateManager.Save();
        }
    }
}
