/*
 * Event that clears all fog at once through the FogClearingManager when one is found; cleanup does
 * nothing.
 */
using UnityEngine;

public class UnveilFog : AbstractGameEvent
{
    public override void StartEvent()
    {
        var fogManager = GameObjectSingleton< SingletonLookup>.Instance.InstanceOfType<FogClearingManager>();

        if (fogManager != null)
        {
          
            fogManager.RevealAllTiles();
        }
    }

    public override void CleanupEvent()
    {
        
    }
}
