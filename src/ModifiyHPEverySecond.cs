/*
 * Modifier asset that, when started, finds the scene's SurvivorHPModifier and starts it with the
 * configured amount and interval, and stops it on cleanup.
 */
using UnityEngine;
using DG.Tweening;

[CreateAssetMenu(menuName = "RA/Modifiers/SurvivorHpModifier")]
public class ModifiyHPEverySecond : AbstractGameEvent, TieredEvent
{
    [SerializeField]
    private int amount;

    private SurvivorHPModifier hpModifier;

    [SerializeField]
    private float intervall;

    [SerializeField]
    private int tier;

    public int Tier
    {
        get { return tier; }
    }

    public override void CleanupEvent()
    {
        // Uses the instance found in StartEvent, so StartEvent must run first.
        hpModifier.StopHPModification();
    }

    private void resolveDependencies()
    {
        hpModifier = FindObjectOfType<SurvivorHPModifier>();
    }

    public override void StartEvent()
    {
        resolveDependencies();
        hpModifier.StartHPModification(amount, intervall);
    }
}
