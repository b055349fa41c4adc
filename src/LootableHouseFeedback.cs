/*
 * The look of a lootable house, placed in the house's map piece: the door sprites for the open and
 * closed door, and the help banner that marks a house where a survivor waits for help. The banner
 * shows while UseHelpBanner is set and the assigned house is not yet looted.
 */
using UnityEngine;

public class LootableHouseFeedback : MonoBehaviour
{
    [SerializeField]
    private Sprite openDoor;

    [SerializeField]
    private Sprite closedDoor;

    [SerializeField]
    private GameObject helpBanner;

    [SerializeField]
    private bool useHelpBanner;

    private LootableHouse house;

    public Sprite OpenDoor => openDoor;

    public Sprite ClosedDoor => closedDoor;

    public bool UseHelpBanner
    {
        get => useHelpBanner;
        set
        {
            useHelpBanner = value;
            refreshBanner();
        }
    }

    private void Start()
    {
        refreshBanner();
    }

    private void OnDestroy()
    {
        if (house != null)
        {
            house.Looted -= onLooted;
        }
    }

    public void AssignToLootableHouse(LootableHouse lootableHouse)
    {
        if (house != null)
        {
            house.Looted -= onLooted;
        }
        house = lootableHouse;
        house.Looted += onLooted;
        refreshBanner();
    }

    private void onLooted(ProgressLootable lootable)
    {
        refreshBanner();
    }

    private void refreshBanner()
    {
        if (helpBanner != null)
        {
            helpBanner.SetActive(useHelpBanner && (house == null || !house.WasLootet));
        }
    }
}
