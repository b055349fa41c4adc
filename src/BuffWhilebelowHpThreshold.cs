/*
 * Applies a set of scalable buffs to the parent character while its health is at or below a
 * threshold, and removes them above it. The check runs only when the HealthChanged event fires, so
 * nothing is applied until health first changes.
 */
using UnityEngine;

public class BuffWhilebelowHpThreshold : MonoBehaviour {
    [SerializeField] private ScalableBuffDefinition[] buffs;
    [SerializeField] private float thresholdPercentage;
    private CharacterBehaviour myChar;

    private void Start() {
        myChar = GetComponentInParent<CharacterBehaviour>();
        myChar.Character.Stats.HealthChanged += checkBuff;
    }

    private void checkBuff(float arg1, float arg2) {
        // The comparison is inclusive and thresholdPercentage is a fraction of max health, e.g.
        // 0.3 with 30 of 100 health grants the buffs.
        if ((myChar.Character.Stats.CurrentHealth / myChar.Character.Stats.MaxHealth) <= thresholdPercentage) {
            // The buffs are added again on every health change while below the threshold, with the
            // amount recomputed from the current level.
            giveBuffs();
        }else {
            removeBuffs();
        }
    }

    private void removeBuffs() {
        foreach (var buffData in buffs) {
            myChar.BuffAccounting.RemoveBuff(this, (int)buffData.type);
        }
    }

    private void giveBuffs() {
        foreach (var buffData in buffs) {
            myChar.BuffAccounting.AddBuff(this, (int)buffData.type, buffData.BaseAmount + myChar.Character.Stats.Level * buffData.PerLevelAmount);
        }
    }
}
