/*
 * When looted, picks one entry from possibleContent at random and spawns that entry's amount
 * copies of its loot prefab around the gift. The gift then shakes its scale briefly before the
 * loot animation.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ChristmasGift : AbstractCurrencyLoot
{
    [SerializeField]
    LootContent[] possibleContent;

    protected override void lootImpl()
    {
        LootContent currentContent = possibleContent[UnityEngine.Random.Range(0, possibleContent.Length)];
        SpawnPrefabsInRadius.SpawnPrefabs(myTransform.position, currentContent.amount, new GameObject[] { currentContent.loot }, 3f);
        myTransform.DOShakeScale(0.25f, 0.2f, 0, 0f);
        lootAnimation(true);
    }

}
