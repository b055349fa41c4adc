using UnityEngine;

[CreateAssetMenu(menuName = "RA/Modifiers/AirstrikeModifier")]
public class AirstrikedamageModifier : AbstractGameEvent, TieredEvent
{
    [SerializeField]
    private float damageBoost;

    [SerializeField]
    private int tier;

    private AirstrikeLauncher[] launchers;

    public int Tier
    {
        get { return tier; }
    }

    public override void CleanupEvent()
    {
        foreach (var launcher in launchers)
        {
            var airstrikePrefab = launcher.AirstrikePrefab.GetComponent<Airstrike>();
            //prefabs values are already modified, so direct modification is risky. revert changes:
            airstrikePrefab.Damage = (int)(airstrikePrefab.Damage / damageBoost);
        }
    }

    private void resolveDependencies()
    {
        launchers = FindObjectsOfType<AirstrikeLauncher>();
    }

    public override void StartEvent()
    {
        resolveDependencies();
        modifiyAirstrikes();
    }

    private void modifiyAirstrikes()
    {
        foreach (var launcher in launchers)
        {
            var airstrikePrefab = launcher.AirstrikePrefab.GetComponent<Airstrike>();
            airstrikePrefab.Damage = (int)(airstrikePrefab.Damage * damageBoost);
        }
    }
}
