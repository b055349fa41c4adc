/*
 * On the first house entry while IsActive is set, rolls once; on success it cuts the house's
 * TimeNeeded to 0.1.
 */
using UnityEngine;

public class InstantHouseLooter : MonoBehaviour
{
    private bool isActive;
    private LootableHouse myLootableHouse;

    public bool IsActive
    {
        set { isActive = value; }
        get { return isActive; }
    }

    [SerializeField] private float chance = 0;

    private bool tried;

    // Start is called before the first frame update
    private void Start()
    {
        myLootableHouse = GetComponent<LootableHouse>();
        myLootableHouse.HouseEntered += CheckInstantLoot;
    }

    private void CheckInstantLoot(LootableHouse obj)
    {
        if (!isActive || tried)
        {
            return;
        }
            // Random.Range with floats includes both ends, so a chance of 1 always succeeds and a
            // roll of exactly 0 passes even at chance 0.
            float random = Random.Range(0f, 1f);
            // Marked before the check, so a failed roll is never retried on later entries.
            tried = true;
            if (random <= chance) {
                myLootableHouse.TimeNeeded = 0.1f;
            }
    }
}
