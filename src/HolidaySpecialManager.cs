/*
 * At Start, finds the first holiday specification whose holiday is currently valid and switches on
 * its listed objects, then removes only this component. If no holiday is valid, the whole
 * GameObject is destroyed instead.
 */
using UnityEngine;

public class HolidaySpecialManager : MonoBehaviour
{
    [SerializeField]
    HolidaySpec[] holidaySpecifications;

    void Start()
    {
        this.searchAndActivateProperHoldiaySpecial();
    }

    void searchAndActivateProperHoldiaySpecial()
    {
        HolidaySpec current = new HolidaySpec();
        bool hasProperHoldiayConfig = false;

        // Array order sets priority: when windows overlap, only the earliest listed entry is
        // activated.
        foreach (HolidaySpec h in holidaySpecifications)
        {
            if (h.holiday.HoldiaySpecialValid())
            {
                current = h;
                hasProperHoldiayConfig = true;
                break;
            }
        }

        if (hasProperHoldiayConfig)
        {
            ActivateHolidaySpecial(current);
            Destroy(this);
            return;
        }
        Destroy(gameObject);


    }
    static void ActivateHolidaySpecial(HolidaySpec h)
    {
        foreach (var gameObject in h.objectsToActivateOnSpecial)
        {
            gameObject.SetActive(true);
        }
    }
}
