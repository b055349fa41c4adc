/*
 * SpawnBonusLoot only looks up the game manager and keeps it in a field.
 */
using UnityEngine;

public class BonusSpawns : MonoBehaviour
{
    private RAGameManager manager;

    public void SpawnBonusLoot()
    {
        manager = RAGameManager.FindInstance();
    }
}
