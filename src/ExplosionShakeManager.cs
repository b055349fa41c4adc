/*
 * Shakes the camera for an explosion, weakening linearly with distance from a proxy transform, and
 * does nothing while the global screen-shake setting is off. It writes the strength into a runtime
 * copy of the preset.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class ExplosionShakeManager : MonoBehaviour
{
    [SerializeField]
    private ShakePreset preset;
    
    [SerializeField]
    private float maxDistForFalloff = 15f;
    
    [SerializeField]
    private Transform cameraDistanceProxy;
        
    private ProCamera2DShake shakeCam;

    private ShakePreset presetCopy;
    
    private void Awake()
    {
        shakeCam = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ProCamera2DShake>();
        // Writing strength into an instantiated copy leaves the preset asset unchanged.
        presetCopy = Instantiate(preset);
    }

    public void RecieveExplosion(Vector3 explosionOrigin)
    {
        if (!ScreenShakeSetting.enableScreenShake)
        {
            return;
        }
        float minAmp = 0f;

        float dist = Vector3.Distance(explosionOrigin, cameraDistanceProxy.position);
        
        float distFinal = Mathf.Clamp(dist, minAmp, maxDistForFalloff);

        // Strength falls linearly with distance: with a maximum of 15, a distance of 6 gives 0.6,
        // a distance of 0 gives 1, and 15 or more gives 0.
        float shakeFactor = (maxDistForFalloff - distFinal) / maxDistForFalloff;
        presetCopy.Strength.x = shakeFactor;
        presetCopy.Strength.y = shakeFactor;
        shakeCam.Shake(presetCopy);
    }
}
