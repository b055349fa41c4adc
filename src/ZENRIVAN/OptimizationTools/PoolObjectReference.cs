/*
 * Tags a pooled instance with the prefab it was created from.
 */
using UnityEngine;

namespace ZENRIVAN.OptimizationTools
{
    public class PoolObjectReference : MonoBehaviour
    {
        public Transform Prefab { get; internal set; }
    }
}
