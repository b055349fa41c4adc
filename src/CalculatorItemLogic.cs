/*
 * Grants survivors buffs that grow with the summed Count of the referenced run-rating entries.
 * ActivateCalculator subscribes to wave starts. At each wave start the damage buff goes to every
 * alive survivor in the team, and equal attack-speed and perception buffs follow only when the
 * upgrade flag is set. DeactivateCalculator unsubscribes and removes all three buff types, while
 * DeactivateCalcUpgrade removes only the two upgrade buffs.
 */
using System;
using System.Linq;
using UnityEngine;

public class CalculatorItemLogic : MonoBehaviour
{
    [SerializeField]
    private float apsAndPrecisionBuffPerStep = 0f;
    [SerializeField]
    private float damageBuffPerStep = 0f;
    RAGameManager gameManager;
    [SerializeField]
    private AbstractRunRatingPoints[] ratingReferences;
    [SerializeField]
    private int stepSize;
    private bool useUpgrade = false;

    public event Action<bool> CalcActivated;

    public event Action CalcDeactivated;

    public void ActivateCalculator()
    {
        gameManager = RAGameManager.FindInstance();
        // Removing the handler before adding it keeps a repeated activation from subscribing it
        // twice.
        gameManager.WaveStarted -= OnWaveStarted;
        gameManager.WaveStarted += OnWaveStarted;
    }

    private void OnWaveStarted(int obj)
    {
        float buff = CalculatedDamageBuff();
        this.applyBuffToCharacters(BuffType.DamageFactorSum, buff);
        // Listeners learn whether the upgrade is active before the upgrade buffs are applied.
        CalcActivated?.Invoke(useUpgrade);
        if (!useUpgrade) return;

        float apsAndPrecisionBuff = CalculateApsAndPrecisionBuff();
        this.applyBuffToCharacters(BuffType.AttackSpeedFactor, apsAndPrecisionBuff);
        this.applyBuffToCharacters(BuffType.PerceptionSum, apsAndPrecisionBuff);
    }

    public float CalculateApsAndPrecisionBuff()
    {
        return calculateSteps() * apsAndPrecisionBuffPerStep;
    }

    public float CalculatedDamageBuff()
    {
        return calculateSteps() * damageBuffPerStep;
    }

    private float calculateSteps()
    {
        // Only whole steps count. With a sum of 23 and stepSize 10, 23/10 = 2.3 floors to 2, so
        // the damage buff is 2 * damageBuffPerStep.
        return Mathf.Floor((float)killSum() / (float)stepSize);
    }

    private void applyBuffToCharacters(BuffType buffType, float value)
    {
        foreach (CharacterBehaviour item in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            item.BuffAccounting.AddBuff(this, (int)buffType, value);
        }
    }

    private void removeBuffs(BuffType[] buffTypes)
    {
        foreach (CharacterBehaviour item in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            foreach (BuffType buffType in buffTypes)
            {
                item.BuffAccounting.RemoveBuff(this, (int)buffType);
            }
        }
    }

    private int killSum()
    {
        return ratingReferences.Sum(r => r.Count);
    }

    public void DeactivateCalculator()
    {
        // gameManager is set only in ActivateCalculator, so this expects that call to have
        // happened first.
        gameManager.WaveStarted -= OnWaveStarted;
        removeBuffs(new BuffType[] { BuffType.DamageFactorSum, BuffType.AttackSpeedFactor, BuffType.PerceptionSum });
        CalcDeactivated?.Invoke();
    }

    public void ActivateCalcUpgrade()
    {
        useUpgrade = true;
    }

    public void DeactivateCalcUpgrade()
    {
        useUpgrade = false;
        removeBuffs(new BuffType[] { BuffType.AttackSpeedFactor, BuffType.PerceptionSum });
    }
}
