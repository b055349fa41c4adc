using DG.Tweening;
using UnityEngine;

/// <summary>
/// Kills all tweens targeting the transform when the gameObject is deactivated.
/// </summary>
public class KillTweensOnDisable : MonoBehaviour {

    void OnDisable()
    {
        transform.DOKill();
    }
}
