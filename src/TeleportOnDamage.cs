/*
 * Gives a damaged character a chance to set off a teleporter on the enemy that hit it, aimed at a
 * reachable random spot near the character. The damage event is subscribed on enable and dropped
 * on disable. Killing hits are ignored. Only damage dealt by a StupidEnemy spawns the teleporter
 * prefab, which is parented to that enemy.
 */
using System;
using UnityEngine;

public class TeleportOnDamage : MonoBehaviour
{
    [SerializeField]
    private float chance = 1;
    CharacterBehaviour character;

    public float Chance { get => this.chance; set => this.chance = value; }
    public bool IsRandom { get; set; } = true;
    [SerializeField]
    private float range;
    [SerializeField]
    private GameObject TeleporterPrefab;
    public float Range { get => this.range; set => this.range = value; }

    private void OnEnable()
    {
        this.character = GetComponent<CharacterBehaviour>();
        
        this.character.ReceivedDamage += this.onDamagaTaken;
    }
    
    private void OnDisable()
    {
        this.character.ReceivedDamage -= this.onDamagaTaken;
    }

    private void onDamagaTaken(IDamagable damagable, Damage damage)
    {
        if (damagable.IsCompletelyDamaged)
        {
            return;
        }

        // UnityEngine.Random.value lies in [0, 1], so the default chance of 1 always passes, while
        // 0 passes only on a roll of exactly zero.
        if (UnityEngine.Random.value <= this.chance)
        {
            this.Teleport(damage.dealer);
        }
    }

    private void Teleport(IDamageDealer damageDealer)
    {
        if (damageDealer == null) return;
        Vector2 position = this.transform.position;

        position = this.getRandomPosition();
        
        StupidEnemy enemy = damageDealer as StupidEnemy;
        if (enemy == null || enemy.Equals(null))
        {
            return;
        }

        Instantiate(this.TeleporterPrefab, enemy.transform).GetComponent<ITargetSetter>()?.SetTarget(position);
    }

    private Vector2 getRandomPosition()
    {
        // Checks at most 11 candidate points within range, each snapped to a pathfinding position.
        // If none is reachable it falls back to the character's own position.
        Vector3 pos = PathfindingHelper.ClosestPosition((Vector2)this.transform.position + UnityEngine.Random.insideUnitCircle * this.range);

        int max = 0;
        while (!pos.IsReachableFrom(this.transform.position))
        {
            pos = PathfindingHelper.ClosestPosition((Vector2)this.transform.position + UnityEngine.Random.insideUnitCircle * this.range);
            max++;
            if (max > 10)
            {
                return this.transform.position;
            }
        }

        return pos;
    }
}
