/*
 * Boss that sheds limbs as its health drops. limbDatas is ordered by descending health threshold;
 * when remaining life falls below the first threshold, that limb spawns nearby, the sprite changes
 * and the boss becomes immortal until the limb dies or returns. A returning limb, via
 * ReturnToFrankenstein, restores the sprite, heals the boss in proportion to its own remaining
 * life, and goes back into the list with its damage remembered. On death every remaining limb
 * spawns at once.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class FrankensteinBoss : MonoBehaviour
{
    [SerializeField] 
    private SpriteRenderer spriteRenderer;

    [SerializeField] 
    private List<FrankensteinLimbData> limbDatas = new List<FrankensteinLimbData>();

    /// <summary>
    /// The one limb being tracked; at most one is watched at a time.
    /// </summary>
    private IDamagable activeLimb;
    private StupidEnemy stupidEnemy;
    
    private void OnEnable()
    {
        stupidEnemy = GetComponent<StupidEnemy>();
        stupidEnemy.ReceivedDamage += OnSelfDamaged;

        // Clears the immortality buff from this source in case it was still set when the boss was
        // last disabled.
        RemoveInvincible();
    }

    private void OnDisable()
    {
        if (stupidEnemy != null)
        {
            stupidEnemy.ReceivedDamage -= OnSelfDamaged;
        }

        if (activeLimb != null)
        {
            activeLimb.ReceivedDamage -= OnLimbDamaged;
        }
    }

    private void OnSelfDamaged(IDamagable damagable, Damage damage)
    {
        if (limbDatas.Count == 0)
        {
            return;
        }
        
        // On death every remaining limb spawns and the list is cleared, so later damage events
        // return early.
        if (stupidEnemy.IsCompletelyDamaged)
        {
            foreach (FrankensteinLimbData t in limbDatas)
            {
                ActivateAndSpawnLimb(t);
            }

            limbDatas.Clear();
            return;
        }

        // Example with thresholds 0.75 and 0.4: at 0.8 life nothing happens, at 0.7 the 0.75 limb
        // spawns; at most one limb spawns per damage event.
        if (stupidEnemy.RemainingLifePercentage >= limbDatas[0].ParentHealthThreshhold)
        {
            return;
        }

        ActivateAndSpawnLimb(limbDatas[0]);
        limbDatas.Remove(limbDatas[0]);
        // The boss stays immortal until OnLimbDamaged or ReturnLimb removes the buff.
        ForceInvincible();
    }

    private void ActivateAndSpawnLimb(FrankensteinLimbData limbData)
    {
        // The sprite is saved before the swap and handed to the limb so ReturnLimb can put it
        // back.
        var restoreSprite = spriteRenderer.sprite;
        spriteRenderer.sprite = limbData.DamagedSprite;
        
        Transform limbTransform = SpawnPrefabsInRadius.SpawnSinglePrefabPooled(
            transform.position, 
            limbData.LimbPrefab,
            3f
        );

        IDamagable limbDamagable = limbTransform.GetComponent<IDamagable>();
        // Damage the limb carried back is reapplied after 0.1 s of scaled time, as a fraction of
        // max health and only to a TreasureZombie: 0.3 with max 200 deals 60.
        if (limbData.CurrentLimbDamage > 0)
        {
            DOVirtual.DelayedCall(0.1f, () =>
            {
                if (limbDamagable.IsCompletelyDamaged)
                {
                    return;
                }

                if (limbDamagable is TreasureZombie treasureZombie)
                {
                    treasureZombie.DealDamage(new Damage()
                    {
                        damage = treasureZombie.TypeStats.MaxHealth * limbData.CurrentLimbDamage
                    });
                }
            }, false);
        }

        // Limbs spawned after the boss has died are not tracked and are given no way back.
        if (stupidEnemy.IsCompletelyDamaged)
        {
            return;
        }
        
        activeLimb = limbDamagable;
        limbDamagable.ReceivedDamage += OnLimbDamaged;

        limbTransform.GetComponent<ReturnToFrankenstein>().SetFrankenstein(this, limbData, restoreSprite);
    }

    public void ReturnLimb(ReturnToFrankenstein returner, IDamagable limbDamagable, FrankensteinLimbData limbData, Sprite restoreSprite)
    {
        spriteRenderer.sprite = restoreSprite;
        // Example: a limb at 0.5 life with MaxHpPercentToRestore 0.4 on a boss with 1000 max
        // health heals 200.
        float newHealth = limbDamagable.RemainingLifePercentage * limbData.MaxHpPercentToRestore * stupidEnemy.TypeStats.MaxHealth;
        stupidEnemy.Heal(newHealth);
        // A limb returning at half life stores 0.5, so its next spawn starts half damaged.
        limbData.CurrentLimbDamage = 1f - limbDamagable.RemainingLifePercentage;
        limbDatas.Add(limbData);
        // Re-sorting keeps the highest threshold first for the check in OnSelfDamaged.
        limbDatas = limbDatas.OrderByDescending(t => t.ParentHealthThreshhold).ToList();
        limbDamagable.ReceivedDamage -= OnLimbDamaged;
        activeLimb = null;

        RemoveInvincible();
    }

    private void OnLimbDamaged(IDamagable limb, Damage damage)
    {
        // Only a fully destroyed limb ends the immortality; lesser hits are ignored.
        if (!limb.IsCompletelyDamaged)
        {
            return;
        }
        
        limb.ReceivedDamage -= OnLimbDamaged;
        activeLimb = null;
        
        RemoveInvincible();
    }

    private void ForceInvincible()
    {
        // The buff is keyed by this component, so RemoveInvincible removes only this source.
        stupidEnemy.BuffAccounting.AddBuff(this, StatType.IMMORTAL, 1);
    }

    private void RemoveInvincible()
    {
        stupidEnemy.BuffAccounting.RemoveBuff(this, StatType.IMMORTAL);
    }

    [System.Serializable]
    public class FrankensteinLimbData
    {
        public float ParentHealthThreshhold;
        public float MaxHpPercentToRestore;
        public GameObject LimbPrefab;
        public Sprite DamagedSprite;
        /// <summary>
        /// A property, so Unity does not serialize it; it starts at 0 and is set only at runtime by
        /// ReturnLimb.
        /// </summary>
        public float CurrentLimbDamage { get; set; }
    }
}
