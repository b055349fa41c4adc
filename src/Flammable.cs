/*
 * Fire state for an object with an IDamagable component, built on a pulsing area effect. Fire
 * damage from other sources builds up in containedFireDamage. Once that amount exceeds the
 * threshold of 10, StartFire takes a particle system from the pool, starts DamageRoutine and sets
 * IsActive. Every 2 seconds the routine halves the stored amount and deals that half to the owner
 * as fire damage. The fire stops when the amount drops below the threshold, when the wave is won,
 * or when a burning character's health rises. Each tick passes a quarter of the stored amount to
 * inactive flammables in the area.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Flammable : PulsingAreaOfEffect, IDamageDealer
{

    #region Properties

    public IDamagable MyDamagable { get; private set; }

    #endregion Properties

    #region Methods

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
    }

    protected override void onEnableImpl()
    {
        MyDamagable = GetComponent<IDamagable>();
        // Removing before adding keeps repeated enables from subscribing the handler twice.
        MyDamagable.ReceivedDamage -= onDamageTaken;
        MyDamagable.ReceivedDamage += onDamageTaken;
        IsActive = false;
    }

    private void onDamageTaken(IDamagable dealer, Damage damage)
    {
        if (MyDamagable.IsCompletelyDamaged)
        {
            return;
        }
        if (damage.damageType != DamageType.Fire)
        {
            return;
        }
        // The fire's own damage is not added back, or it would keep feeding itself.
        if (damage.dealer != this)
        {
            containedFireDamage += damage.damage;
        }
        // While already burning, incoming fire damage only raises the stored amount.
        if (containedFireDamage > flammableThreshold && !IsActive)
        {
            StartFire();
        }
    }

    private void StartFire()
    {
        if (IsActive)
        {
            return;
        }
        var prefabTransform = fireParticleSystemPrefab.transform;
        // The setup callback parents the pooled instance to this object and copies the prefab's
        // local position, rotation and scale.
        var fireParticleSystemTransfom = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(prefabTransform, t =>
        {
            t.SetParent(transform);
            t.localPosition = prefabTransform.localPosition;
            t.localRotation = prefabTransform.localRotation;
            t.localScale = prefabTransform.localScale;
        });
        fireParticles = fireParticleSystemTransfom.GetComponent<ParticleSystem>();
        // The pooled instance is stopped and cleared before Play, so no particles left from
        // earlier use remain.
        fireParticles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        damageRoutine = StartCoroutine(DamageRoutine());
        fireParticles.Play();
        gameManager.WaveWonBegin += OnWaveWonBegin;
        IsActive = true;
        // Only characters get the healing check. Other damagables burn until the stored amount
        // falls or the wave is won.
        CharacterBehaviour characterBehaviour = MyDamagable as CharacterBehaviour;
        if (characterBehaviour == null)
        {
            return;
        }
        myCharacter = characterBehaviour;
        // lastHealth is the baseline for onHealthChanged, and any health above it puts the fire
        // out.
        lastHealth = myCharacter.Character.Stats.CurrentHealth;
        myCharacter.Character.Stats.HealthChanged += onHealthChanged;
    }

    private void OnWaveWonBegin(int obj)
    {
        StopFire();
    }

    protected override void onDisableImpl()
    {
        // Disabling resets the stored amount, so a re-enabled object starts from zero.
        containedFireDamage = 0;
        stopFireParticles();
        unregisterEvents();
    }

    private void OnDestroy()
    {
        unregisterEvents();
    }

    private void unregisterEvents()
    {
        if (MyDamagable != null)
        {
            MyDamagable.ReceivedDamage -= onDamageTaken;
        }
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= OnWaveWonBegin;
        }
        if (myCharacter != null && myCharacter.Character?.Stats != null)
        {
            myCharacter.Character.Stats.HealthChanged -= onHealthChanged;
        }
    }

    private void onHealthChanged(float old, float curr)
    {
        if (curr > lastHealth)
        {
            StopFire();
        }
    }

    private void StopFire()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= OnWaveWonBegin;
        }
        stopFireParticles();
        IsActive = false;
        if (damageRoutine != null)
        {
            StopCoroutine(damageRoutine);
        }
        if (myCharacter != null)
        {
            myCharacter.Character.Stats.HealthChanged -= onHealthChanged;
        }
    }

    private void stopFireParticles()
    {
        if (fireParticles == null)
        {
            return;
        }
        var particles = fireParticles;
        // The field is cleared before stopping, so a second call does nothing. The instance
        // returns to the pool after a one-frame deltaTime delay, once the clear has run.
        fireParticles = null;
        particles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        DOVirtual.DelayedCall(Time.deltaTime, () =>
        {
            GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(particles.transform);
        });
    }

    private IEnumerator DamageRoutine()
    {
        WaitForSeconds wait = new WaitForSeconds(interval);
        while (true)
        {
            yield return wait;
            if (myCharacter != null)
            {
                // Refreshing the baseline before dealing damage means only health gained after
                // this point counts as healing.
                lastHealth = myCharacter.Character.Stats.CurrentHealth;
            }
            if (!MyDamagable.IsCompletelyDamaged)
            {
                // Example: 40 stored deals 20, then 10, then 5, and the fire stops after the third
                // hit because 5 is below 10. With 16 stored, 8 is dealt once and the fire stops.
                containedFireDamage /= 2;
                MyDamagable.DealDamage(new Damage() { damage = containedFireDamage, dealer = this, damageType = DamageType.Fire });
            }
            if (containedFireDamage < flammableThreshold)
            {
                StopFire();
            }
        }
    }

    public void AddInitialFireDamage(float damage)
    {
        // Once above the threshold, further spread damage is ignored.
        if (containedFireDamage > flammableThreshold)
        {
            return;
        }
        containedFireDamage += damage;
        if (containedFireDamage > flammableThreshold && !IsActive)
        {
            StartFire();
        }
    }

    protected override void tick()
    {
        foreach (Flammable targetableFlammable in targetsInArea<Flammable>())
        {
            if (targetableFlammable == this)
            {
                continue;
            }
            if (targetableFlammable.IsActive)
            {
                continue;
            }
            // With 40 stored, each neighbour receives 10, which alone does not exceed the
            // threshold, since the check is strictly greater.
            targetableFlammable.AddInitialFireDamage(containedFireDamage / 4);
        }
    }

    #endregion Methods
    #region Fields

    private float containedFireDamage;

    [SerializeField]
    private float damagePerSecond = 2;

    private IDamageDealer damageDealer;

    private readonly float fireDuration = 10;

    private readonly float fireImmuntiyTime = 7;

    private readonly float flammableThreshold = 10;

    private readonly float interval = 2;

    [SerializeField]
    private GameObject fireParticleSystemPrefab;

    private ParticleSystem fireParticles;

    private RAGameManager gameManager;

    private float lastHealth;

    private CharacterBehaviour myCharacter;

    private float spreadFireDamage = 20;

    private Coroutine damageRoutine;


    #endregion Fields
}
