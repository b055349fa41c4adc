/*
 * Sends this object's position to the explosion shake manager, once at Start when onStart is set,
 * or whenever TriggerShake is called.
 */
using UnityEngine;

public class TriggerExplosionShake : MonoBehaviour
{
    ExplosionShakeManager manager;

    [SerializeField] bool onStart = true;

    void Start()
    {
        manager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ExplosionShakeManager>();

        if (onStart)
            TriggerShake();
    }

    public void TriggerShake()
    {
        if (manager != null)
            manager.RecieveExplosion(transform.position);
    }
}
