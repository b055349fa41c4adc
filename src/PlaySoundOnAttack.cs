/*
 * Plays the configured sound at this object's position on some of its unit's attacks, using one
 * random roll per attack.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlaySoundOnAttack : MonoBehaviour
{
    [SerializeField] private float chanceToPlaySound;
    [SerializeField] private VariableSound soundToPlayOnAttack;
    private Transform myTransform;
    private StupidUnit unit;

    private void Awake()
    {
        myTransform = this.transform;
    }

    private void OnEnable()
    {
        // The unit is looked up on each enable and unsubscribed on disable, so handlers don't pile
        // up.
        unit = this.GetComponent<StupidUnit>();
        if (unit != null)
        {
            unit.AttackingUnit += this.OnAttackingUnit;
        }
    }

    private void OnDisable()
    {
        if (unit != null)
        {
            unit.AttackingUnit -= this.OnAttackingUnit;
        }
    }

    private void OnAttackingUnit(IDamagable target)
    {
        // Random.value lies in [0, 1]; a chance of 0.25 plays on about one attack in four, and 0
        // never plays.
        if (Random.value < this.chanceToPlaySound)
        {
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(soundToPlayOnAttack, myTransform.position);
        }
    }
}
