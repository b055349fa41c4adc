/*
 * Provides a shared GameObjectPool for blood pixels that is created on first use. A new host
 * object is created whenever the previous one has been destroyed.
 */
using ZENRIVAN.OptimizationTools;
using UnityEngine;

public class PixelBloodRecycling : MonoBehaviour
{
    private static GameObjectPool _bloodPool;

    public static GameObjectPool bloodPool
    {
        get
        {
            // Equals(null) detects a pool whose Unity object has already been destroyed.
            if (_bloodPool != null && !_bloodPool.Equals(null))
            {
                return _bloodPool;
            }
            else
            {
                return _bloodPool = new GameObject("(System) Blood Recycling Pool").AddComponent<GameObjectPool>();
            }
        }
    }
}
