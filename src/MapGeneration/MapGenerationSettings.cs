/*
 * Asset holding the random map size bounds, in map units, and the priority levels of generator
 * configurations that the coordinator builds its lists from.
 */
using UnityEngine;

namespace MapGeneration
{
    [CreateAssetMenu(fileName = "New MapGenerationSettings", menuName = "Generator/Settings")]
    public class MapGenerationSettings : ScriptableObject
    {
        [SerializeField] public int maxHeight;
        [SerializeField] public int maxWidth;

        [SerializeField] public int minHeight;
        [SerializeField] public int minWidth;
        [SerializeField] public PriorityLevel[] priorityLevels;
    }
}
