/*
 * Makes an enemy enrage once it takes damage: its sprite saturation rises over rageThreshold
 * seconds, and then it gains a level, gets a movement-speed buff, plays a sound and pushes nearby
 * colliders away. Rage happens once per enable, and OnDisable resets all state and removes the
 * buff so a reused instance starts fresh.
 */
using System.Linq;
using UnityEngine;

public class Rage : MonoBehaviour
{
    private float progress;
    private bool isRaging;
    private StupidEnemy enemy;
    /// <summary>
    /// Seconds of rage needed to finish, since progress grows by Time.deltaTime each frame.
    /// </summary>
    [SerializeField] private float rageThreshold = 30f;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private LayerMask pushMask;
    [SerializeField] private VariableSound rageSound;
    private Color oldColor;
    private bool finishedRaging;
    private EntityBuffs buffs;

    private void Start()
    {
        oldColor = sprite.color;
        buffs = enemy.GetComponent<EntityBuffs>();
    }

    /// <summary>
    /// The enemy is cached here because OnEnable runs before Start, and Start reads it to find the
    /// buffs.
    /// </summary>
    private void OnEnable()
    {
        if (enemy == null)
        {
            enemy = GetComponent<StupidEnemy>();
        }

        enemy.ReceivedDamage += StartRaging;
    }

    private void StartRaging(IDamagable arg1, Damage arg2)
    {
        isRaging = true;
    }

    private void OnDisable()
    {
        sprite.color = oldColor;
        isRaging = false;
        finishedRaging = false;
        progress = 0;
        enemy.ReceivedDamage -= StartRaging;
        buffs.BuffAccounting.RemoveBuff(this, (int)Buff.CommonStats.MovementSpeed);
    }

    private void Update()
    {
        if (progress >= rageThreshold && !finishedRaging)
        {
            RageFinish();
        }

        if (isRaging && !finishedRaging)
        {
            progress += 1 * Time.deltaTime;
            Color.RGBToHSV(sprite.color, out var h, out var s, out var v);
            // Saturation grows by 0.75 over rageThreshold seconds; with a threshold of 30 that is
            // 0.025 per second, capped at 0.75.
            s = Mathf.Clamp(s += 0.75f / rageThreshold * Time.deltaTime, 0, 0.75f);
            sprite.color = Color.HSVToRGB(h, s, v);
        }
    }

    private void RageFinish()
    {
        enemy.Level += 1;
        isRaging = false;
        finishedRaging = true;
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(rageSound, transform.position);
        buffs.BuffAccounting.AddBuff(this, (int)Buff.CommonStats.MovementSpeed, 3f);
        var origin = GetComponentInChildren<Collider2D>();
        // Finds colliders in pushMask within 8 units and drops this object's first child collider
        // so that it does not push itself.
        var objects = Physics2D.OverlapCircleAll(transform.position, 8f, pushMask);
        objects = objects.Except(new Collider2D[] { origin }).ToArray();
        EnemyPushEffect.PushEnemies(objects, transform.position, 3);
    }
}
