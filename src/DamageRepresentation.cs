/*
 * Turns damage events from the sibling IDamagable into feedback: impact and pain sounds, a blood
 * splatter scaled by the damage, and a single death gore effect once the target is fully damaged.
 * Start subscribes to ReceivedDamage and OnDestroy unsubscribes. OnEnable re-arms the gore so a
 * re-enabled object can play it again. Repeated sounds are limited by flags that a delayed DOTween
 * call clears.
 */
using DG.Tweening;
using SplatterSystem;
using UnityEngine;

public class DamageRepresentation : MonoBehaviour
{
    [SerializeField]
    private PixelExplosion _pixelExplosion;

    [SerializeField]
    private int bloodMultiplier = 1;

    [SerializeField]
    private DeathGoreEffect deathGore;

    private IDamagable myDamagable;
    private Transform myTransform;
    private MeshSplatterManager splatterManager;
    [SerializeField]
    private bool ignoreDeathGore = false;

    private bool playedDeathGore = false;

    [Header("Sounds")]
    [SerializeField]
    private VariableSound damageImpactSound;

    [SerializeField]
    private VariableSound painSound;

    /// <summary>
    /// Seconds during which further impact sounds are suppressed.
    /// </summary>
    private float impactPlayTime = 0.5f;

    private bool damageImpactSoundPlaying = false;

    private float painPlayTime = 1.2f;

    private bool painSoundPlaying = false;

    /// <summary>
    /// Chance per hit that a pain sound plays, if it is not already locked out.
    /// </summary>
    private float painSoundChance = 0.25f;

    public VariableSound PainSound
    {
        get => painSound;
        set => painSound = value;
    }

    public DeathGoreEffect DeathGore
    {
        get => deathGore;
        set => deathGore = value;
    }

    private void Start()
    {
        myTransform = transform;
        myDamagable = GetComponent<IDamagable>();

        if (myDamagable != null)
        {
            myDamagable.ReceivedDamage += TakeDamage;
        }

        splatterManager = GameObjectSingleton<MeshSplatterFactory>.Instance.MeshSplatterManager;

        if (DeathGore == null && !ignoreDeathGore)
        {
            DeathGore = GetComponent<DeathGoreEffect>();
        }
    }

    private void OnDestroy()
    {
        if (myDamagable != null)
        {
            myDamagable.ReceivedDamage -= TakeDamage;
        }
    }

    private void OnEnable()
    {
        playedDeathGore = false;
    }

    private void TakeDamage(IDamagable damagable, Damage damage)
    {
        if (gameObject == null || gameObject.Equals(null))
        {
            return;
        }

        if (damage.damage == 0f)
        {
            return;
        }

        bool hasGore = DeathGore != null;

        // If a gore effect exists but would not be visible, the hit produces no sound and no
        // splatter at all.
        if (hasGore && !DeathGore.WouldBeVisible)
        {
            return;
        }

        Vector3 pos = myTransform.position;

        PlayImpactSound(pos);
        PlayPainSound(pos);

        bool fullyDamaged = damagable.IsCompletelyDamaged;
        float damageAmount = damage.damage;

        // Damage is capped at 100, scaled by bloodMultiplier and a random factor of 0.8 to 1.25,
        // and raised by 30% once the target is fully damaged. Example: 50 damage, multiplier 1,
        // factor 1, not fully damaged gives 0.5 × 6 = 3 branches.
        splatterManager.defaultSettings.numBranchesMean = (fullyDamaged ? 1.3f : 1f) * Mathf.Clamp(damageAmount, 0, 100f) / 100f * bloodMultiplier * 6f * Random.Range(0.8f, 1.25f);
        splatterManager.defaultSettings.branchChildrenMean = (fullyDamaged ? 1.3f : 1f) * Mathf.Clamp(damageAmount, 0, 100f) / 100f * bloodMultiplier * 7f * Random.Range(0.8f, 1.25f);

        // A zero direction vector means the hit has no direction, so the splatter spawns without
        // one.
        if (Vector3.Distance(Vector3.zero, damage.direction) == 0)
        {
            splatterManager.Spawn(pos, _pixelExplosion.possibleColors[Random.Range(0, _pixelExplosion.possibleColors.Length)]);
        }
        else
        {
            splatterManager.Spawn(pos, damage.direction, _pixelExplosion.possibleColors[Random.Range(0, _pixelExplosion.possibleColors.Length)]);
        }

        // playedDeathGore limits the gore to one explosion per enable, even if more damage arrives
        // after death.
        if (!ignoreDeathGore && !playedDeathGore && fullyDamaged && hasGore && DeathGore.WouldBeVisible)
        {
            playedDeathGore = true;
            DeathGore.Explode(damage, true);
        }
    }

    private void PlayImpactSound(Vector3 position)
    {
        if (damageImpactSound == null)
        {
            return;
        }

        if (damageImpactSoundPlaying)
        {
            return;
        }

        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(damageImpactSound, position);
        damageImpactSoundPlaying = true;
        DOVirtual.DelayedCall(impactPlayTime, () => damageImpactSoundPlaying = false);
    }

    private void PlayPainSound(Vector3 position)
    {
        if (painSound == null)
        {
            return;
        }

        if (painSoundPlaying)
        {
            return;
        }

        // Random.value must not exceed 0.25, so about one hit in four plays the pain sound.
        if (Random.value > painSoundChance)
        {
            return;
        }

        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(painSound, position);
        painSoundPlaying = true;
        DOVirtual.DelayedCall(1f, () => painSoundPlaying = false);
    }
}
