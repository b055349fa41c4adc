/*
 * Multiplies the damage of the Airstrike component on each scene launcher's prefab by damageBoost
 * when the event starts. The original values are kept in originalDamage so cleanup can write them
 * back. The prefab itself is modified, so the boost stays until CleanupEvent runs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Modifiers/AirstrikeModifier")]
public class AirstrikedamageModifier : AbstractGameEvent, TieredEvent
{
    [SerializeField]
    private float damageBoost;

    [SerializeField]
    private int tier;

    private AirstrikeLauncher[] launchers;

    private Dictionary<Airstrike, int> originalDamage = new Dictionary<Airstrike, int>();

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
            int damage;
            // Prefabs that have no recorded value are left unchanged.
            if (originalDamage.TryGetValue(airstrikePrefab, out damage))
                airstrikePrefab.Damage = damage;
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
        // Clears values recorded by an earlier start, so each run records fresh originals.
        originalDamage.Clear();
        foreach (var launcher in launchers)
        {
            var airstrikePrefab = launcher.AirstrikePrefab.GetComponent<Airstrike>();
            // Only the first value seen for a prefab is stored, so cleanup restores the damage it
            // had before any boost.
            if (!originalDamage.ContainsKey(airstrikePrefab))
                originalDamage[airstrikePrefab] = airstrikePrefab.Damage;
            // The int cast truncates the result. For example, 15 * 1.5 gives 22.5, which becomes
            // 22.
            airstrikePrefab.Damage = (int)(airstrikePrefab.Damage * damageBoost);
        }
    }
}
