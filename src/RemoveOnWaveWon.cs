/*
 * Returns this object's transform to the shared pool when the game manager reports a won wave, and
 * unsubscribes on destroy.
 */
using UnityEngine;

public class RemoveOnWaveWon : MonoBehaviour {

    RAGameManager manager;

    void Start () {
        manager = RAGameManager.FindInstance();
        manager.WaveWon += WaveWon;
    }

    void OnDestroy () {
        if (manager != null)
            manager.WaveWon -= WaveWon;
    }

    void WaveWon (int obj) {
        GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(gameObject.transform);
    }

}
