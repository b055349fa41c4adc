using UnityEngine;

public class PlatformDepentantDestroy : MonoBehaviour
{
    [SerializeField] private bool buildTime;
    [SerializeField] private bool onlyDisable;
    [SerializeField] private DestroyRequirement destroyRequirement;

    private void Awake()
    {
        if (!onlyDisable)
            performChecks(destroyRequirement, gameObject, Destroy);
        else
            performChecks(destroyRequirement, gameObject, go => { gameObject.SetActive(false); });
    }

    private static void performChecks(DestroyRequirement destroyRequirement, GameObject gameObject, System.Action<GameObject> destroyMethod)
    {
        switch (destroyRequirement)
        {
#if UNITY_STANDALONE
                case DestroyRequirement.Standalone:
#endif
#if !UNITY_STANDALONE
            case DestroyRequirement.AnythingButStandalone:
#endif
#if UNITY_ANDROID
            case DestroyRequirement.Mobile:
#endif
#if UNITY_SWITCH
            case DestroyRequirement.Switch:
#endif
#if UNITY_PS4
            case DestroyRequirement.PS4:
#endif
#if UNITY_PS4 || UNITY_SWITCH
            case DestroyRequirement.Consoles:
#endif

#if !UNITY_ANDROID
            case DestroyRequirement.AnythingButMobile:
#endif

#if !UNITY_SWITCH
            case DestroyRequirement.AnythingButSwitch:
#endif
#if !UNITY_PS4
            case DestroyRequirement.AnythingButPs4:
#endif

#if !UNITY_PS4 && !UNITY_SWITCH
                case DestroyRequirement.AnythingButConsoles:
#endif
                
                destroyMethod(gameObject);
                break;
        }
    }

    private enum DestroyRequirement
    {
        None,
        Mobile,
        Standalone,
        Switch,
        AnythingButMobile,
        AnythingButStandalone,
        AnythingButSwitch,
        PS4,
        AnythingButPs4,
        Consoles,
        AnythingButConsoles,
    }
}
