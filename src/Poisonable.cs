/*
 * Poisons its character over time. Enabling the component shows the particles and starts a
 * coroutine that deals poison damage every interval. Disabling it hides the particles and drops
 * the event subscriptions. StopPoison ends the poison by disabling the component, which happens
 * when no wave is running, when the wave is won, or when the character's health rises.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class Poisonable : MonoBehaviour
{
    private CharacterStats charStats;
    private IDamageDealer damageDealer;

    private float damagePerSecond;

    private Coroutine damageRoutine;
    private RAGameManager gameManager;

    private float interval;
    private float lastHealth;

    private CharacterBehaviour myCharacter;

    [SerializeField]
    [Header("Poison")]
    private ParticleSystem poisonParticleSystem;

    private void OnEnable()
    {
        poisonParticleSystem.gameObject.SetActive(true);
        poisonParticleSystem.Play();
        gameManager = RAGameManager.FindInstance();
        // Outside a running wave, the poison ends at once.
        if (gameManager != null && !gameManager.WaveInfo.IsWaveRunning)
        {
            StopPoison();
            return;
        }

        myCharacter = GetComponent<CharacterBehaviour>();
        if (!myCharacter)
        {
            // Without a character there is nothing to poison, so the component removes itself.
            Destroy(this);
            return;
        }

        charStats = myCharacter.Character.Stats;
        charStats.HealthChanged += onHealthChanged;
        lastHealth = charStats.CurrentHealth;


        damageRoutine = StartCoroutine(DamageRoutine());
        if (gameManager != null)
        {
            gameManager.WaveWonBegin += OnWaveWonBegin;
        }
    }

    private void OnWaveWonBegin(int obj)
    {
        StopPoison();
    }

    private void OnDisable()
    {
        poisonParticleSystem.gameObject.SetActive(false);
        cleanupEvents();
    }

    private void OnDestroy()
    {
        cleanupEvents();
    }

    private void cleanupEvents()
    {
        if (charStats != null)
        {
            charStats.HealthChanged -= onHealthChanged;
        }
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= OnWaveWonBegin;
        }
    }

    private void onHealthChanged(float old, float curr)
    {
        // lastHealth is taken just before each tick, so the tick's own damage and any other loss
        // are ignored; only a rise above it, such as a heal, ends the poison.
        if (curr <= lastHealth)
        {
            return;
        }

        StopPoison();
    }

    public void StopPoison()
    {
        if (damageRoutine != null)
        {
            StopCoroutine(damageRoutine);
        }

        poisonParticleSystem.Stop();
        // Disabling triggers OnDisable, which hides the particles and unsubscribes; enabling again
        // restarts everything.
        this.enabled = false;
    }

    private IEnumerator DamageRoutine()
    {
        while (true)
        {
            // Health is recorded before the tick so onHealthChanged can tell damage from healing.
            lastHealth = charStats.CurrentHealth;
            // Each tick deals the per-second rate times the interval, e.g. 4 per second every 0.5
            // s gives 2 per tick.
            myCharacter.DealDamage(new Damage
            {
                damage = damagePerSecond * interval,
                dealer = damageDealer,
                damageType = DamageType.Poison
            });
            yield return new WaitForSeconds(interval);
        }
    }
}
