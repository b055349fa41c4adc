/*
 * Asset listing street prefabs by minimum width. Each pair ties a width threshold to a prefab, and
 * StreetFinalizationGenerator takes its straight pieces from lines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MapGeneration
{
    [CreateAssetMenu(fileName = "New StreetConfiguration", menuName = "Generator/StreetConfiguration")]
    public class StreetConfiguration : ScriptableObject
    {
        public List<WidthPrefabPair> ends;
        public List<WidthPrefabPair> lines;
    }

    [System.Serializable]
    public class WidthPrefabPair
    {
        public int minWidth;
        public GameObject prefab;
    }
}
