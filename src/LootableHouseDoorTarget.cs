/*
 * Empty marker that tags a house's door object.
 */
using UnityEngine;

public sealed class LootableHouseDoorTarget : MonoBehaviour
{
}
