/*
 * Tree lootable that claims the looter on unlock and, when looting finishes, hides its loot
 * visuals and shows the destroyable object.
 */
using UnityEngine;

public class LootableTree : ProgressLootable
{
    [SerializeField] private GameObject visualLootHolder;
    [SerializeField] private GameObject destroyable;

    protected override void onFinishedLooting()
    {
        visualLootHolder.SetActive(false);
        destroyable.SetActive(true);
    }

    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }
}
