/*
 * Teleports the parent pathfinding character to a set target after a fade-in effect, then fades it
 * back out and removes itself. Start gathers the sprite renderers and singletons and begins the
 * sequence. A delayed call runs performTeleport after teleportDelay, and another runs cleanUP half
 * that time later. While the sequence runs, the character holds this component in its
 * AutonomousLocks. The target is read at the moment of teleport, and the delay is read both at
 * start and for the fade-out.
 */
using Pathfinding;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class CharacterTeleporter : MonoBehaviour, ITargetSetter
{
    private AIPathDD pathfinder;
    private SquadRegroupTactic regroupTactic;
    private ShootAtPlayerTarget shootAt;

    readonly Dictionary<SpriteRenderer, Material> materialCache = new Dictionary<SpriteRenderer, Material>();
    readonly List<_2dxFX_NewTeleportation2> teleportEffects = new List<_2dxFX_NewTeleportation2>();
    SpriteRenderer[] spriteRenderers;

    Vector3 teleportTarget;
    [SerializeField] bool activateRegroup = true;
    [SerializeField] float teleportDelay = 2f;

    public void SetTarget(Vector3 target)
    {
        teleportTarget = target;
    }

    public void SetTeleportDelay(float _delay)
    {
        teleportDelay = _delay;
    }

    void Start()
    {
        this.pathfinder = GetComponentInParent<AIPathDD>();
        // Only renderers that have a sprite get the effect and the material caching.
        this.spriteRenderers = this.pathfinder.GetComponentsInChildren<SpriteRenderer>().Where(t => t.sprite != null).ToArray();
        this.regroupTactic = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SquadRegroupTactic>();
        this.shootAt = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ShootAtPlayerTarget>();

        StartTeleport();
    }

    private void StartTeleport()
    {
        CharacterBehaviour character = pathfinder.GetComponent<CharacterBehaviour>();
        if (character == null)
        {
            return;
        }

        // Aborts for hidden characters. It also aborts for non-autonomous characters unless their
        // only lock is shootAt. A character locked only by shootAt may teleport; one locked by
        // shootAt plus another lock may not.
        if (!character.IsVisible || (!character.Autonomous && (character.AutonomousLocks.Count != 1 || !character.AutonomousLocks.Contains(shootAt))))
        {
            cleanUP();
            return;
        }

        //lock character in the pathfinder script
        character.AutonomousLocks.Add(this);

        foreach (var rend in spriteRenderers)
        {
            // Materials are cached so cleanUP can put them back on the renderers.
            this.materialCache.Add(rend, rend.sharedMaterial);
            _2dxFX_NewTeleportation2 teleportEffect = rend.gameObject.AddComponent<_2dxFX_NewTeleportation2>();
            this.teleportEffects.Add(teleportEffect);
        }

        foreach (var teleport in this.teleportEffects)
        {
            // Each effect fades from 0 to 1 over the delay, so the fade-in ends just as
            // performTeleport runs.
            teleport._Fade = 0f;
            DOTween.To(() => teleport._Fade, x => teleport._Fade = x, 1f, teleportDelay);
        }

        // Passing false keeps the delay subject to Unity's time scale.
        DOVirtual.DelayedCall(teleportDelay, performTeleport, false);
    }

    private void performTeleport()
    {
        // Equals(null) also catches a destroyed Unity object whose C# reference is not yet null.
        if (this.pathfinder == null || pathfinder.Equals(null))
        {
            return;
        }

        CharacterBehaviour character = pathfinder.GetComponent<CharacterBehaviour>();
        if (character == null)
        {
            return;
        }

        // The fade-out takes half the delay, which is 1 second for the default of 2.
        float fadeOutDuration = this.teleportDelay * 0.5f;
        if (character.IsVisible)
        {
            this.pathfinder.Teleport(this.teleportTarget, true);

            foreach (var teleport in this.teleportEffects)
            {
                teleport._Fade = 1f;
                DOTween.To(() => teleport._Fade, x => teleport._Fade = x, 0f, fadeOutDuration);
            }

            if (this.activateRegroup)
            {
                this.regroupTactic.RegroupForPos(pathfinder.transform.position);
            }
        }

        // The lock is released whether or not the teleport happened, so a hidden character regains
        // its autonomy.
        character.AutonomousLocks.Remove(this);
        DOVirtual.DelayedCall(fadeOutDuration, cleanUP, false);
    }

    private void OnDisable()
    {
        cleanUP();
    }

    private void cleanUP()
    {
        foreach (var comp in this.teleportEffects)
        {
            Destroy(comp);
        }

        foreach (var materialChange in this.materialCache)
        {
            var rend = materialChange.Key;
            if (rend == null || rend.Equals(null))
            {
                continue;
            }
            rend.sharedMaterial = materialChange.Value;
        }

        // Destroying the component ends this one-shot sequence. OnDisable routes here as well.
        Destroy(this);
    }
}
