/*
 * Holiday object plus the scene objects to activate during it.
 */
using System;
using UnityEngine;

[Serializable]
public struct HolidaySpec {
    public HolidayObject holiday;
    public GameObject[] objectsToActivateOnSpecial;
}
