/*
 * Plays a scan effect that grows and fades, then scatters a random number of loot items, and
 * possibly a crate, around its position and flashes them in a highlight color. Scanning starts
 * each time the component is enabled. When the growth tween ends, the parent object is destroyed
 * and the loot is spawned in that same callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Scan : MonoBehaviour
{
    [SerializeField] private DropableItemsList dropableItemList;
    [SerializeField] private Color highlightColor;
    [SerializeField] private float hightlightDuration;
    [SerializeField] private float scanDuration;
    [SerializeField] private float scanRadius;
    [SerializeField] private VariableSound scanSound;
    [SerializeField] private float chanceForCrate = 0.05f;


    [SerializeField] private float maxCurrencyItems = 20;
    [SerializeField] private float minCurrencyItems = 5;

    public float ChanceForCrate
    {
        get => chanceForCrate;
        set => chanceForCrate = value;
    }

    private void OnEnable()
    {
        startScanning();
    }

    private LootableCrate createAdditionalCrate()
    {
        return GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootCrateSpawner>()
            .SpawnRandomCrateAroundPosition(transform.position, scanRadius);
    }

    private void startScanning()
    {
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(scanSound, transform.position);
        // The scale tweens to scanRadius over scanDuration while the sprite fades to transparent
        // over the same time.
        transform.DOScale(scanRadius, scanDuration).SetEase(Ease.OutSine)
            .OnComplete(() =>
            {
                // Unity carries out Destroy at the end of the frame, so createNewHighlightItems
                // still runs with this transform's position.
                Destroy(transform.parent.gameObject);
                createNewHighlightItems();
            });
        transform.GetComponent<SpriteRenderer>().DOFade(0, scanDuration)
            .SetEase(Ease.OutCirc);
    }


    private void createNewHighlightItems()
    {
        var createdLoot = new List<GameObject>();
        // Random.Range with float bounds returns a float, and the loop runs while i is below it,
        // so e.g. 7.3 gives 8 items (i from 0 to 7).
        var loot = Random.Range(minCurrencyItems, maxCurrencyItems);
        for (var i = 0; i < loot; i++)
        {
            var item = Instantiate(dropableItemList.RandomItem());
            SpawnPrefabsInRadius.ExplodeObjectToRandomPosition(item, transform.position, scanRadius);
            createdLoot.Add(item);
        }

        // Random.value lies between 0 and 1, so a chanceForCrate of 0.05 adds a crate about once
        // in twenty scans.
        if (Random.value < chanceForCrate)
        {
            var add = createAdditionalCrate();
            // The spawner may return null; only a crate that was actually spawned is flashed.
            if (add != null) createdLoot.Add(add.gameObject);
        }

        foreach (var item in createdLoot) makeTransparent(item);

        foreach (var item in createdLoot) highlightLoot(item);
    }

    private void makeTransparent(GameObject item)
    {
        var renderers = item.GetComponentsInChildren<SpriteRenderer>();
        foreach (var r in renderers)
        {
            var c = r.color;
            c.a = 0;
            r.color = c;
        }
    }

    private void highlightLoot(GameObject loot)
    {
        var renderers = loot.GetComponentsInChildren<SpriteRenderer>();
        foreach (var r in renderers)
        {
            var c = r.color;
            c.a = 1;
            r.color = c;
            // Blends toward highlightColor and back once (two yoyo loops), each half lasting
            // hightlightDuration.
            r.DOBlendableColor(highlightColor, hightlightDuration)
                .SetLoops(2, LoopType.Yoyo);
        }
    }
}
