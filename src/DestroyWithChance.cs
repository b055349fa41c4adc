/*
 * On start, returns this object to the shared pool with the probability given by the
 * SetAutoDestroyChance modifier, which is 0 while that modifier is inactive.
 */
using ZENRIVAN.OptimizationTools;
using UnityEngine;

public class DestroyWithChance : MonoBehaviour
{
    [SerializeField] private SetAutoDestroyChance setting;

    private float chance;

    private void Start()
    {
        chance = setting.DestroyChance;
        // With a chance of 0.3, about three starts in ten send the object back to the pool.
        if (Random.Range(0.0f, 1.0f) < chance)
        {
            GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(transform);
        }
    }
}
