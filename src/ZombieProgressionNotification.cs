/*
 * Shows icons for zombie types newly present in the available zombie selection, but only when the
 * threat iteration has risen since the last check. When AvailableZombieManager raises
 * OnInitialized, its initial selection is recorded as already displayed. ShowNewZombieForLevel
 * compares the current selection with that record, shows and records the newcomers, and CleanUp
 * hides the description bubble.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZombieProgressionNotification : MonoBehaviour
{
    [SerializeField]
    private GameObject container;
    [SerializeField]
    private GameObject IconPrefab;
    [SerializeField]
    private Transform imageTarget;
    [SerializeField]
    private bool setNativeSize;
    [SerializeField] private NewZombieDescriptionInfoBubble bubble;

    private int currentThreatIteration;
    private AvailableZombieManager availableManager;

    private readonly List<ZombieType> displayedZombies = new List<ZombieType>();

    private void Start()
    {
        // Because the iteration is stored at start, the first call shows nothing until the threat
        // iteration has increased.
        currentThreatIteration = GameObjectSingleton<ZombieThreatManager>.Instance.GetThreatIteration();

        availableManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<AvailableZombieManager>();
        availableManager.OnInitialized += SetupInitialZombies;
    }

    private void OnDestroy()
    {
        if (availableManager != null)
        {
            availableManager.OnInitialized -= SetupInitialZombies;
        }
    }

    private void SetupInitialZombies()
    {
        foreach (var spawn in availableManager.SelectedZombieTypes)
        {
            displayedZombies.Add(spawn.ZombieType);
        }
    }

    public void ShowNewZombieForLevel(int level)
    {
        foreach (Transform ts in imageTarget)
        {
            Destroy(ts.gameObject);
        }

        container.SetActive(false);

        var maxThreat = GameObjectSingleton<ZombieThreatManager>.Instance.GetThreatIteration();

        // With no rise in threat iteration, nothing new is shown and the container stays hidden.
        if (currentThreatIteration >= maxThreat)
        {
            return;
        }

        // The list is materialized before the loop, so adding to displayedZombies inside the loop
        // does not change which types are shown this time.
        var zombies = availableManager.SelectedZombieTypes.Where(t => !displayedZombies.Contains(t.ZombieType))
                                                          .Select(t => t.ZombieType)
                                                          .ToArray();

        var couldDisplayNewZombies = zombies.Length != 0;

        foreach (var newZombie in zombies)
        {
            if (newZombie == null)
            {
                continue;
            }

            var newImage = Instantiate(IconPrefab, imageTarget).GetComponent<Image>();

            newImage.sprite = newZombie.Icon;

            if (setNativeSize)
            {
                newImage.SetNativeSize();
            }

            displayedZombies.Add(newZombie);

            // The description bubble opens 1.5 seconds later, and only when exactly one new type
            // appeared.
            if (zombies.Length == 1)
            {
                DOVirtual.DelayedCall(1.5f, () =>
                {
                    bubble.SetZombie(newZombie);
                    bubble.TryToExpand();
                });
            }
        }

        if (couldDisplayNewZombies)
        {
            container.SetActive(true);
        }

        // Records the iteration reached, so the next call waits for a further rise.
        currentThreatIteration = GameObjectSingleton<ZombieThreatManager>.Instance.GetThreatIteration();
    }

    public void CleanUp()
    {
        bubble.Hide();
    }
}
