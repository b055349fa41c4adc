/*
 * Serializable prefab with a weight (how many times it enters the pool to draw from).
 */
using UnityEngine;

namespace MapGeneration
{
    [System.Serializable]
    public class WeightedPrefab
    {
        public GameObject prefab;
        public int weight = 1;
    }
}
