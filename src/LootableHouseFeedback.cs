/*
 * Feedback of the lootable house in a map prefab: the door sprites for open and closed, and a help banner
 * shown while the house holds a survivor to rescue (UseHelpBanner), hidden once the house is looted.
 */
using UnityEngine;

public class LootableHouseFeedback : MonoBehaviour {
    [SerializeField]
    private Sprite openDoor;

    [SerializeField]
    private Sprite closedDoor;

    [SerializeField]
    private GameObject helpBanner;

    private bool useHelpBanner;

    public Sprite OpenDoor => openDoor;

    public Sprite ClosedDoor => closedDoor;

    public bool UseHelpBanner {
        get => useHelpBanner;
        set {
            useHelpBanner = value;
            if (helpBanner != null) {
                helpBanner.SetActive(value);
            }
        }
    }

    public void AssignToLootableHouse(LootableHouse house) {
        house.Looted += _ => {
            if (helpBanner != null) {
                helpBanner.SetActive(false);
            }
        };
    }
}
