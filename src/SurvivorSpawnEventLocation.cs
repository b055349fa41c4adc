using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Area for survivors to spawn out of the truck.
/// </summary>
public sealed class SurvivorSpawnEventLocation : MonoBehaviour
{
}
