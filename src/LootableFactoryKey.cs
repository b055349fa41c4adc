/*
 * Looting sets the final wave controller's door-key flag and plays the loot animation; starting
 * does nothing.
 */
using UnityEngine;


public sealed class LootableFactoryKey : AbstractCurrencyLoot, ISurvivorLootBlock
{
    protected override void startImpl()
    {

    }

    protected override void lootImpl()
    {
        GameObjectSingleton<FinalWaveController>.Instance.HasADoorKey = true;

        lootAnimation(true);
    }

    public bool IsBlockedForSurvivors => false;

}
