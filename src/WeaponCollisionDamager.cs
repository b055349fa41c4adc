/*
 * Turns a weapon sprite into a trigger collider that damages whatever it touches. On start and on
 * every weapon change it rebuilds a PolygonCollider2D from the sprite, scaled up by half, and
 * chooses a mode from the weapon's DealsAllwaysDamage flag. Swing weapons damage each target once
 * per SetActive call when the target enters the trigger. Always-on weapons damage targets that
 * stay in the trigger, at most once every 1 / AttacksPerSeconds seconds per target. The damage
 * dealt comes from SetActive.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class WeaponCollisionDamager : MonoBehaviour
{
    private bool isActive;
    /// <summary>
    /// Targets already hit during the current swing. SetActive clears it.
    /// </summary>
    private readonly HashSet<IDamagable> hitEnemies = new HashSet<IDamagable>();
    private Damage currentDamage;
    private PolygonCollider2D myCollider;
    private CharacterBehaviour myCharacter;
    private WeaponInstance myCurrentWeapon;
    private bool alwaysOn;
    /// <summary>
    /// The time of the last always-on hit for each target, used to limit how often that target is
    /// damaged.
    /// </summary>
    private readonly Dictionary<IDamagable, float> lastAttacks = new Dictionary<IDamagable, float>();
    private void Start()
    {
        this.myCharacter = this.GetComponentInParent<CharacterBehaviour>();
        this.myCharacter.Character.Stats.WeaponChanged += this.updateCollider;
        updateCollider(myCharacter.Character.Stats.WeaponItemSlot);
    }

    private void OnDestroy()
    {
        if(this.myCharacter != null)
        {
            if(this.myCharacter.Character?.Stats != null)
            {
                this.myCharacter.Character.Stats.WeaponChanged -= this.updateCollider;
            }
        }
    }


    private void updateCollider(WeaponInstance obj)
    {
        if (obj == null)
        {
            return;
        }
        this.myCurrentWeapon = obj;
        // The old collider is replaced because a newly added PolygonCollider2D takes its shape
        // from the sprite that is current at that moment.
        Destroy(myCollider);
        SpriteRenderer myRenderer = GetComponent<SpriteRenderer>();
        if(myRenderer == null)
        {
            return;
        }
        if (obj.WeaponType.WeaponInformation.WeaponWorldRepresentationPrefab != null)
        { 
            myRenderer.sprite = this.myCharacter.Character.Stats.WeaponItemSlot.WeaponType.WeaponInformation.Icon;
            // With a world prefab, the icon serves only to shape the collider, and an alpha of 0
            // keeps it invisible.
            myRenderer.color = new Color(1, 1, 1, 0);
        }
        else
        {
            myRenderer.color = new Color(1, 1, 1, 1);
        }

        myCollider = this.gameObject.AddComponent<PolygonCollider2D>();
        myCollider.isTrigger = true;
        this.alwaysOn = obj.WeaponType.WeaponInformation.DealsAllwaysDamage;
        if (this.alwaysOn)
        {
            this.isActive = true;
        }
        else
        {
            this.isActive = false;
        }
        Vector2[] points = myCollider.points;
        // Scales each point 1.5 times about the collider's local origin, so (1, 2) becomes (1.5,
        // 3).
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new Vector2(points[i].x * 1.5f, points[i].y * 1.5f);
        }
        myCollider.points = points;


    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger enter handles swing mode only; always-on weapons are handled in OnTriggerStay2D.
        if (!this.isActive || this.alwaysOn)
        {
            return;
        }
        IDamagable enemy = collision.GetComponentInChildren<IDamagable>();

        if (enemy == null || this.alwaysOn || this.hitEnemies.Contains(enemy))
        {
            return;
        }
        this.hitEnemies.Add(enemy);
        enemy.DealDamage(this.currentDamage);
    }

    public void OnTriggerStay2D(Collider2D collision)
    {
        if (!this.isActive || !this.alwaysOn)
        {
            return;
        }
        IDamagable enemy = collision.GetComponentInChildren<IDamagable>();

        if (enemy == null)
        {
            return;
        }
        float enemyLastAttack;
        // At 2 attacks per second, for example, a target is hit again only 0.5 s after its last
        // hit.
        if (!this.lastAttacks.TryGetValue(enemy, out enemyLastAttack) || Time.time >= enemyLastAttack + (1f / this.myCurrentWeapon.AttacksPerSeconds))
        {
            enemy.DealDamage(this.currentDamage);
            this.lastAttacks[enemy] = Time.time;
        }


    }

    public void SetActive(Damage dmg)
    {
        this.hitEnemies.Clear();
        this.currentDamage = dmg;
        this.isActive = true;
    }

    public void SetInActive()
    {
        // Always-on weapons stay active whatever swing calls arrive.
        if (!this.alwaysOn)
        {
            this.isActive = false;
        }
    }
}
