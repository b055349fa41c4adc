/*
 * Attaches hint arrows to loot: scrap items get the normal arrow and lootable crates get the
 * special one. It works either for one given loot or for every scrap item and crate in the scene
 * at call time.
 */
using UnityEngine;

public class HintGenerator : MonoBehaviour
{
    [SerializeField] private GameObject hintArrow;
    [SerializeField] private GameObject specialHintArrow;

    public void AddHintToLoot(AbstractCurrencyLoot loot)
    {
        if (loot is ScrapItem)
        {
            var item = Instantiate(hintArrow);
            setupTransform(item.transform, hintArrow, loot.transform);
        }

        if (loot is LootableCrate)
        {
            var crate = Instantiate(specialHintArrow);
            setupTransform(crate.transform, specialHintArrow, loot.transform);
        }
    }

    public void AddHintArrowToEverything()
    {
        var allLoot      = FindObjectsOfType<ScrapItem>();
        var allLootRARun = FindObjectsOfType<LootableCrate>();

        foreach (var item in allLoot)
        {
            var arrow = Instantiate(hintArrow);
            setupTransform(arrow.transform, hintArrow, item.transform);
        }

        foreach (var crate in allLootRARun)
        {
            var arrow = Instantiate(specialHintArrow);
            setupTransform(arrow.transform, specialHintArrow, crate.transform);
        }
    }

    /// <summary>
    /// The prefab's scale is applied before parenting, and SetParent keeps the world transform by
    /// default, so the loot's scale doesn't multiply the arrow's size; zeroing the local position
    /// then centres the arrow on the loot.
    /// </summary>
    private void setupTransform(Transform specialTransform, GameObject prefab, Transform parent)
    {
        specialTransform.localScale = prefab.transform.localScale;
        specialTransform.SetParent(parent);
        specialTransform.localPosition = Vector3.zero;
    }
}
