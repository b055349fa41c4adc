/*
 * Drives a damaging beam object that homes in on the nearest eligible enemy, picks a new enemy
 * when that one dies, and removes itself after a set time. Start caches components, picks a first
 * target, and schedules damage to switch on after 1.5 seconds and the shutdown after duration
 * seconds. Each target is tagged with an OrbitalLaserTarget component, and candidates that carry
 * the tag are skipped. Every target this laser has chosen is recorded in oldtargets and never
 * chosen again. Update searches again whenever there is no target and steps toward the current one
 * at a fixed speed.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class OrbitalLaser : MonoBehaviour
{
    [SerializeField] private float duration = 30f;
    [SerializeField] private float movementSpeed = 1f;
    
    /// <summary>
    /// Every enemy this laser has targeted before; findZombies excludes these, so a laser never
    /// returns to the same enemy.
    /// </summary>
    private readonly List<StupidEnemy> oldtargets = new List<StupidEnemy>();

    private StupidEnemy currentTarget;
    private ApplyDamageWhileActive damageDealer;
    [SerializeField] private LayerMask enemySearchLayer;
    private readonly float searchRadius = 40;
    private ParticleSystem[] particles;

    private Transform myTransform;

    private void Start()
    {
        myTransform = transform;
        particles = GetComponentsInChildren<ParticleSystem>();
        SearchTarget();
        damageDealer = GetComponent<ApplyDamageWhileActive>();
        damageDealer.IsActive = false;
        // Damage stays off for the first 1.5 seconds, then turns on until StopLaser turns it off
        // again.
        DOVirtual.DelayedCall(1.5f, () => damageDealer.IsActive = true);
        DOVirtual.DelayedCall(duration, StopLaser);
    }

    private void OnDestroy()
    {
        // Unsubscribes and removes the tag, so a later search can pick this enemy again.
        if (currentTarget == null) return;
        currentTarget.HasDied -= FindNewTarget;
        var marker = currentTarget.GetComponent<OrbitalLaserTarget>();
        if (marker != null) Destroy(marker);
    }

    private void StopLaser()
    {
        // The particle systems stop at once, while the object itself is destroyed two seconds
        // later.
        DOVirtual.DelayedCall(2f, () => Destroy(gameObject));
        foreach (var particleSystem in particles)
        {
            particleSystem.Stop();
        }

        damageDealer.IsActive = false;
    }


    private void SearchTarget()
    {
        // The previous target is recorded before searching, so the new search excludes it.
        if (currentTarget != null) oldtargets.Add(currentTarget);

        var possibleTargets = findZombies();
        // With no candidate, currentTarget is left as it was, and Update calls SearchTarget again
        // on the next frame.
        if (possibleTargets.Length == 0) return;
        currentTarget = possibleTargets[0];

        if (currentTarget == null) return;

        currentTarget.gameObject.AddComponent<OrbitalLaserTarget>();
        currentTarget.HasDied += FindNewTarget;
    }


    private void FindNewTarget()
    {
        currentTarget.HasDied -= FindNewTarget;
        var marker = currentTarget.GetComponent<OrbitalLaserTarget>();
        if (marker != null) Destroy(marker);

        SearchTarget();
    }

    private StupidEnemy[] findZombies()
    {
        // Candidates are colliders on enemySearchLayer within searchRadius (40) that have no
        // OrbitalLaserTarget in their children, have a StupidEnemy component and were not targeted
        // before, sorted nearest first.
        return Physics2D.OverlapCircleAll(myTransform.position, searchRadius, enemySearchLayer)
            .Where(t => t.GetComponentInChildren<OrbitalLaserTarget>() == null)
            .Select(c => c.GetComponent<StupidEnemy>())
            .Where(possibleTarget => possibleTarget != null && oldtargets.Contains(possibleTarget) == false)
            .OrderBy(t => Vector3.Distance(transform.position, t.Position))
            .ToArray();
    }

    private void Update()
    {
        // Searches again on every frame while there is no target.
        if (currentTarget == null || currentTarget.Equals(null)) SearchTarget();
        if (currentTarget == null) return;
        
       var position =  myTransform.position;
       var direction = currentTarget.Position - position;
       // Moves movementSpeed units per second along the normalized direction, e.g. speed 1 over a
       // 0.02 s frame moves 0.02 units whatever the distance.
       position += movementSpeed * Time.deltaTime *  direction.normalized;
       myTransform.position = position;
    }
}
