/*
 * An asset describing a yearly date window as a start day, a start month and a length in days.
 * HoldiaySpecialValid checks it against the current UTC time.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Holiday Object", menuName = "Holiday Object")]
public class HolidayObject : ScriptableObject
{
    [SerializeField]
    int startDay = 0;
    public int StartDay
    {
        get
        {
            return startDay;
        }
    }
    [SerializeField]
    int startMonth = 0;
    public int StartMonth
    {
        get
        {
            return startMonth;
        }
    }
    [SerializeField]
    int durationInDays = 0;
    public int DurationInDays
    {
        get
        {
            return durationInDays;
        }
    }

    public bool HoldiaySpecialValid()
    {
        DateTime time = DateTime.UtcNow;
        DateTime holidaySpecsStart = new DateTime(time.Year, startMonth, startDay);
        if (time < holidaySpecsStart)
            holidaySpecsStart = holidaySpecsStart.AddYears(-1);
        DateTime holidaySpecsEnd = holidaySpecsStart.AddDays(durationInDays);

        // Both ends are inclusive, and the time of day counts. A start of 24 December with
        // duration 2 covers midnight on the 24th through midnight on the 26th.
        return time >= holidaySpecsStart && time <= holidaySpecsEnd;
    }
}
