/*
 * Shows a flock of birds as particle systems that sit idle until disturbed, then fly off and
 * vanish. Start gives each system a random burst count, the idle animation speed and the idle
 * material, with texture-sheet animation off. FlyAway runs only once. It switches every playing
 * system to the flying speed, material and animation, and after flyTimeBeforeDestroy it stops and
 * clears all systems. particleRenderers is filled in Start and indexed in step with particles, so
 * FlyAway relies on Start having run. The flyAway inspector flag triggers FlyAway from Update.
 */
using System.Collections;
using UnityEngine;

public class Birds : MonoBehaviour
{
    #region VARIABLES ================================================================

    [SerializeField]
    int minBirdsPerParticleSystem;

    [SerializeField]
    int maxBirdsPerParticleSystem;

    [SerializeField]
    ParticleSystem[] particles;

    [SerializeField]
    int animRowIdle;

    [SerializeField]
    int animRowFlying;

    [SerializeField]
    float animSpeedIdle;

    [SerializeField]
    float animSpeedFly;

    /// <summary>
    /// Seconds the birds fly before every particle system is stopped and cleared.
    /// </summary>
    [SerializeField]
    float flyTimeBeforeDestroy = 1f;

    [Header("Debug Button")]
    [SerializeField]
    bool flyAway;

    Renderer[] particleRenderers;

    [SerializeField]
    Material idleMaterial;
    [SerializeField]
    Material flyingMaterial;

    /// <summary>
    /// Makes FlyAway one-shot, so later disturbances are ignored.
    /// </summary>
    bool hasFlownAway = false;

    #endregion ===========================================================================

    #region MONOBEHAVIOUR ================================================================
    void Start()
    {
        particleRenderers = new Renderer[particles.Length];
        for (int i = 0; i < particles.Length; i++)
        {
            ParticleSystem particle = particles[i];
            Renderer renderer = particleRenderers[i] = particle.GetComponent<Renderer>();
            ApplyMaxBirdCount(particle);
            SetAnimationSpeed(particle, animSpeedIdle);
            SetAnimation(particle, renderer, false, idleMaterial);
        }
    }

    void Update()
    {
        // Debug
        if (flyAway == false)
        {
            return;
        }
        FlyAway();
        flyAway = false;
    }
    #endregion ===========================================================================

    #region METHODES ================================================================
    void ApplyMaxBirdCount(ParticleSystem particle)
    {
        var emission = particle.emission;

        // The integer Random.Range excludes its max, so the +1 includes it. For example, min 2 and
        // max 4 yield 2, 3 or 4 birds.
        int burstCount = Random.Range(minBirdsPerParticleSystem, maxBirdsPerParticleSystem + 1);
        // Replaces burst 0 with one burst at time 0. A count of 0 leaves the system unplayed, so
        // FlyAway skips it.
        emission.SetBurst(0, new ParticleSystem.Burst(0, burstCount));

        if (burstCount > 0)
        {
            particle.Play();
        }
    }

    public void FlyAway()
    {
        if (hasFlownAway)
        {
            return;
        }

        for (int i = 0; i < particles.Length; i++)
        {
            ParticleSystem particle = particles[i];
            // Systems that never started, such as those with zero birds, are left alone.
            if (particle.isPlaying == false)
            {
                continue;
            }
            SetSpeed(particle);
            SetAnimationSpeed(particle, animSpeedFly);
            Renderer renderer = particleRenderers[i];
            SetAnimation(particle, renderer, true, flyingMaterial);

        }
        // Only the particles are stopped and cleared later; the game object stays.
        StartCoroutine(DelayedDestroy());
        hasFlownAway = true;
    }

    IEnumerator DelayedDestroy()
    {
        yield return new WaitForSeconds(flyTimeBeforeDestroy);

        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.Clear();
        }
    }

    void SetSpeed(ParticleSystem particle)
    {
        ParticleSystem.VelocityOverLifetimeModule velocityOverLifetime = particle.velocityOverLifetime;
        // A speed modifier of 1 applies the module's configured velocity at full scale.
        velocityOverLifetime.speedModifier = 1;
    }
    void SetAnimation(ParticleSystem particle, Renderer particleRenderer, bool animated, Material mat)
    {
        // The material is swapped with sharedMaterial, which assigns the asset without creating a
        // per-renderer copy.
        particleRenderer.sharedMaterial = mat;

        var textureSheetAnimation = particle.textureSheetAnimation;
        textureSheetAnimation.enabled = animated;
    }

    void SetAnimationSpeed(ParticleSystem particle, float speed)
    {
        var main = particle.main;
        float animTime = main.startLifetime.constant;

        var textureSheetAnimation = particle.textureSheetAnimation;
        // The cycle count is the lifetime times the speed, rounded; for example, a 2 s lifetime at
        // speed 3 gives 6 animation cycles per particle life. It reads startLifetime.constant, so
        // it assumes a constant lifetime mode.
        textureSheetAnimation.cycleCount = Mathf.RoundToInt(animTime * speed);
    }
    #endregion ===========================================================================
}
