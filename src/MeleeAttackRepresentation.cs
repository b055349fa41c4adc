/*
 * Plays the motion of a melee weapon attack by tweening this transform away from its resting pose
 * and back, switching the weapon's collision damager and speed effect on for the strike.
 * ShowMeleeAttack picks the motion from the weapon's attack type: swings rotate the weapon,
 * thrusts and stabs move it toward the target, and custom attacks play a child animation with
 * timed calls. Every motion first kills running tweens on the transform and restores the rest
 * position captured in Awake, so a new attack cuts off the previous one. Most timings are derived
 * from the weapon's attack rate.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;


public class MeleeAttackRepresentation : MonoBehaviour
{
    [SerializeField]private GameObject rangeIndicator;
    private Transform myTransform;

    /// <summary>
    /// Rest pose captured in Awake; initialRota is the world rotation, and DORotate later returns
    /// the weapon to it.
    /// </summary>
    private Vector3 initialLocalPosition;
    private Vector3 initialRota;


    [SerializeField] private WeaponCollisionDamager damager;

    private SpeedEffect effect;
    
    
    
    [SerializeField] private SpriteRenderer characterSpriteRender;

    private void Awake()
    {
        myTransform = transform;
        initialLocalPosition = myTransform.localPosition;
        initialRota = myTransform.eulerAngles;
        effect = this.GetComponent<SpeedEffect>();
        // Includes inactive children; the trail is centred on the weapon.
        var trail = this.GetComponentInChildren<TrailRenderer>(true);
        if (trail != null)
        {
            trail.transform.localPosition = Vector3.zero;
        }
    }

    private void OnEnable()
    {
        rangeIndicator.SetActive(false);
    }

    private void OnDisable()
    {
        rangeIndicator.SetActive(false);
    }

    

    public void DirectedMeleeAttack(Vector3 targetPosition)
    {
        // Stops any running tween on this transform so a half-finished attack can't keep moving
        // the weapon.
        myTransform.DOKill();
        rangeIndicator.SetActive(false);
        myTransform.localPosition = initialLocalPosition;
        
        // Goes out to the target and back to rest in 0.15 seconds each way; unlike the other
        // motions, it does not touch the damager.
        myTransform.DOMove(targetPosition, 0.15f).SetEase(Ease.InOutBounce).OnComplete(()=>
        {
            myTransform.DOLocalMove(initialLocalPosition, 0.15f).SetEase(Ease.InOutBounce).OnComplete(
                ()=>
                {
                    rangeIndicator.SetActive(false);
                });
        });
    }

    public void MeleeThrust(Vector3 targetPosition, Damage dmg, float rangemodifier, WeaponInstance weapon)
    {
        myTransform.DOKill();
        rangeIndicator.SetActive(false);
        myTransform.localPosition = initialLocalPosition;
        
        // Measured after the reset, so the offset is from the rest position. rangemodifier scales
        // it: 1.25 overshoots the target by a quarter, and 1 stops on it.
        var targetDiff = targetPosition - myTransform.position;
        
        
        damager.SetActive(dmg);
        RotateTowardsEnemy(targetDiff);

        if (weapon.WeaponType.WeaponInformation.ShowMeleeTrail)
        {
            effect.enabled = true;
        }
        
        // Each leg lasts half an attack period: at 2 attacks per second, that is 0.25 seconds out
        // and 0.25 seconds back.
        myTransform.DOMove(myTransform.position + targetDiff * rangemodifier, 1 / weapon.AttacksPerSeconds/2).SetEase(Ease.InOutBounce).OnComplete(()=>
        {
            if (weapon.WeaponType.WeaponInformation.ShowMeleeTrail)
            {
                effect.enabled = false;
            }
            myTransform.DOLocalMove(initialLocalPosition, 1 / weapon.AttacksPerSeconds / 2).SetEase(Ease.InOutBounce).OnComplete(
                ()=>
                {
                    // Damage stays enabled until the weapon is back at rest.
                    damager.SetInActive();
                });
            myTransform.DORotate(initialRota, 0.15f).SetEase(Ease.InOutBounce);
            
        });
    }

    private void RotateTowardsEnemy(Vector3 direction)
    {
        // Angle of the direction in the XY plane about the Z axis, e.g. (0, 1) gives 90 degrees.
        Quaternion rotation = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, Vector3.forward);
        // Rotate the GameObject towards the enemy
        transform.rotation = rotation;
    }
    
    public void MeleeSwing(Vector3 targetPosition, Damage dmg, WeaponInstance weapon, Ease easetype = Ease.OutExpo, bool useCollider = true)
    {
        myTransform.DOKill();
        myTransform.localPosition = initialLocalPosition;
        // Used as the swing angle in degrees, added about Z.
        float rangemodifier = weapon.BuffAccounting.ReadBuffSum( WeaponBuffs.AttackRadiusStart);

        if (useCollider)
        {
            damager.SetActive(dmg);
        }

        var targetDiff = targetPosition - myTransform.position;
        RotateTowardsEnemy(targetDiff);
        if (weapon.WeaponType.WeaponInformation.ShowMeleeTrail)
        {
            effect.enabled = true;
        }

        // Swing direction follows the sprite: positive Z rotation when flipX is set, negative
        // otherwise.
        int angMod = characterSpriteRender.flipX ? 1 : -1;
        
        myTransform.DORotate(myTransform.eulerAngles + rangemodifier * angMod * Vector3.forward, 1 / weapon.AttacksPerSeconds / 2, RotateMode.FastBeyond360).SetEase(Ease.OutElastic).OnComplete(()=>
        {
            if (weapon.WeaponType.WeaponInformation.ShowMeleeTrail)
            {
                effect.enabled = false;
            }
            myTransform.DOLocalMove(initialLocalPosition, 1 / weapon.AttacksPerSeconds / 2).SetEase(easetype).OnComplete(
                ()=>
                {
                    if (useCollider)
                    {
                        damager.SetInActive();
                    }
                });
            myTransform.DORotate(initialRota, 0.15f).SetEase(easetype);
            
        });
    }


    public void ShowMeleeAttack(Vector3 enemyPosition, Damage dmg, WeaponInstance weapon)
    {
        BaseWeaponStats stats = weapon.WeaponType.WeaponInformation.BaseStats;
        switch (stats.AttackType)
        {
            case WeaponAttackType.Swing:
                MeleeSwing(enemyPosition, dmg, weapon, Ease.OutExpo);
                break;
            case WeaponAttackType.HammerSwing:
                // Hammer swings pass useCollider false, so this motion never enables the damager.
                MeleeSwing(enemyPosition, dmg, weapon, Ease.InExpo, false);
                break;
            case WeaponAttackType.Thrust:
                MeleeThrust(enemyPosition, dmg,1.25f, weapon);
                break;
            case WeaponAttackType.Stab:
                MeleeThrust(enemyPosition, dmg,1, weapon);
                break;
            case WeaponAttackType.Custom:
                customAttack(dmg, weapon);
                break;
        }
    }

    private void customAttack(Damage dmg, WeaponInstance weapon)
    {
        var animation = GetComponentInChildren<IAttackAnimation>();
        damager.SetActive(dmg);
        effect.enabled = true;
        if (animation != null)
        {
            animation.Play();
        }
        // The effect runs for half an attack period and the damager for the whole period, e.g. 0.5
        // and 1 second at 1 attack per second.
        DOVirtual.DelayedCall(1/weapon.AttacksPerSeconds / 2, () =>
        {
            effect.enabled = false;
        });
        DOVirtual.DelayedCall(1/weapon.AttacksPerSeconds, () =>
        {
            damager.SetInActive();
        });
        
    }
}
