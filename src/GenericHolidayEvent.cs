/*
 * Fires onHolidayValid once, at Start, if the assigned holiday's date window contains the current
 * UTC time.
 */
using UnityEngine;
using UnityEngine.Events;

public class GenericHolidayEvent : MonoBehaviour
{
    public UnityEvent onHolidayValid;
    [SerializeField]
    HolidayObject holiday;

    void Start()
    {
        if (holiday.HoldiaySpecialValid())
        {
            onHolidayValid.Invoke();
        }
    }
}
