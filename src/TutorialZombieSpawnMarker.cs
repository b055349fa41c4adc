/*
 * Its transforms become the zombie spawn points in the second-day tutorial.
 */
using UnityEngine;

public sealed class TutorialZombieSpawnMarker : MonoBehaviour
{
}
