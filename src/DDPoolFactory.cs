/*
 * The scene's object pool: a singleton that holds the GameObjectPool the game requests pooled
 * instances from and returns them to. It lives with the scene, since its instances do too.
 */
using UnityEngine;
using ZENRIVAN.OptimizationTools;

public class DDPoolFactory : GameObjectSingleton<DDPoolFactory> {
    private GameObjectPool pool;

    protected override bool dontDestroyOnLoad => false;

    public GameObjectPool Pool {
        get {
            if (pool == null) {
                pool = GetComponent<GameObjectPool>() ?? gameObject.AddComponent<GameObjectPool>();
            }
            return pool;
        }
    }
}
