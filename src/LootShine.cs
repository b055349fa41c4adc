/*
 * A shine over hidden loot, shown once its secret is found. It goes away when the lootable it was
 * assigned to has been looted.
 */
using UnityEngine;

public class LootShine : MonoBehaviour
{
    private ProgressLootable lootable;

    public void AssignLootable(ProgressLootable newLootable)
    {
        if (lootable != null)
        {
            lootable.Looted -= onLooted;
        }
        lootable = newLootable;
        if (lootable == null)
        {
            return;
        }
        if (lootable.WasLootet)
        {
            gameObject.SetActive(false);
            return;
        }
        lootable.Looted += onLooted;
    }

    private void OnDestroy()
    {
        if (lootable != null)
        {
            lootable.Looted -= onLooted;
        }
    }

    private void onLooted(ProgressLootable looted)
    {
        looted.Looted -= onLooted;
        lootable = null;
        gameObject.SetActive(false);
    }
}
