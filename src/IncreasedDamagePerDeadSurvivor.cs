/*
 * At each wave start, sets a buff on the parent character's AllDamage: one percent per character
 * level for every dead character in the run.
 */
using System.Linq;
using UnityEngine;

public class IncreasedDamagePerDeadSurvivor : MonoBehaviour
{
    CharacterBehaviour myChar;
    RAGameManager gameManager;
    void Start()
    {

        myChar = GetComponentInParent<CharacterBehaviour>();

        this.gameManager = RAGameManager.FindInstance();

        this.gameManager.WaveStarted += this.updateBuff;
    }

    void OnDestroy()
    {
        if (this.gameManager != null)
            this.gameManager.WaveStarted -= this.updateBuff;
    }

    void updateBuff(int obj)
    {
        var deadSurvs = RunStateFactory.Instance.Characters.Where(t => t.Stats.IsDead).ToArray();
        // Example: level 5 with 2 dead characters gives 0.01 * 5 * 2 = 0.1.
        var newValue = 0.01f * myChar.Character.Stats.Level * deadSurvs.Count();
        this.myChar.BuffAccounting.AddBuff(this, StatType.AllDamage, newValue);
    }
}
