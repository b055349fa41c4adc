/*
 * Stops all tweens on this transform when the pool takes the object back.
 */
using DG.Tweening;
using ZENRIVAN.OptimizationTools;
using UnityEngine;

public class KillBloodAnimationOnReset : MonoBehaviour, IObjectAddedToPool
{
    public void onAddedObjectToPool()
    {
        transform.DOKill();
    }
}
