/*
 * Marks a tutorial page as read when a progress lootable is looted. The lootable is taken from the
 * field if set, otherwise from this object or its parents.
 */
using UnityEngine;

public class RemoveTutorialOnLooted : MonoBehaviour
{
    [SerializeField] private TutorialPage tutorial;
    [SerializeField] private ProgressLootable lootable;

    private void Start()
    {
        if (lootable == null)
        {
            lootable = GetComponentInParent<ProgressLootable>();
        }

        // There is no null check, so Start needs a lootable to be present.
        lootable.Looted += OnLooted;
    }

    private void OnDestroy()
    {
        if (lootable != null)
        {
            lootable.Looted -= OnLooted;
        }
    }

    private void OnLooted(ProgressLootable _lootable)
    {
        tutorial.MarkAsRead();
    }
}
