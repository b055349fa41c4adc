/*
 * An enemy ability that pulls a character in line of sight toward the enemy, drawing a line
 * between them while it does. Update checks a cooldown and a distance band, tryHookTarget takes
 * the first collider in sight and checks it, and performHook grows the line for half a second
 * before playing a paused pull tween. The pull is cut short when the character can no longer be
 * hooked, when the character takes explosive damage, or when the enemy takes explosive damage or
 * enough damage in total. Completion and kill both call endHook, which undoes the locks, buffs,
 * line and fog revealer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Hook : MonoBehaviour
{
    /// <summary>
    /// Damage the enemy has taken since it was enabled or since the last hook attempt; it is
    /// compared against damageThreshold.
    /// </summary>
    float accumulatedDamage;

    [SerializeField] float attacksPerSeconds;

    Tweener characterTweener;

    [SerializeField] GameObject fogRevealer;

    [SerializeField] GameObject hookedEffectPrefab;

    [SerializeField] float hookMaxTime;

    Tweener hookTween;

    [SerializeField] Collider2D[] ignoredColliders;

    float lastAttackTime;

    [SerializeField] LineRenderer lineRenderer;

    Transform myTransform;

    [SerializeField] float range;

    [SerializeField] float raycastThickness;

    [SerializeField] LayerMask sightCheckLayerMask;

    StupidEnemy stupidEnemy;

    /// <summary>
    /// A quarter of the enemy's max health: with MaxHealth 200 the pull breaks once 50 damage has
    /// been accumulated.
    /// </summary>
    float damageThreshold => stupidEnemy.MaxHealth / 4f;

    void Awake()
    {
        stupidEnemy = GetComponent<StupidEnemy>();
        myTransform = stupidEnemy.transform;
    }

    /// <summary>
    /// Handler for the enemy's own ReceivedDamage. Damage is added up even when no pull is running,
    /// so hits taken before a hook starts count until performHook resets the total.
    /// </summary>
    void breakHook(IDamagable arg1, Damage takenDamage)
    {
        accumulatedDamage += takenDamage.damage;
        if (accumulatedDamage < damageThreshold && takenDamage.damageType != DamageType.Explosive) return;

        // Killing the tween fires its OnKill callback, which runs endHook.
        if (characterTweener != null && characterTweener.IsActive()) characterTweener.Kill();
    }

    void OnEnable()
    {
        lineRenderer.enabled = false;
        accumulatedDamage = 0f;
        if (stupidEnemy != null)
            stupidEnemy.ReceivedDamage += breakHook;
    }

    void OnDisable()
    {
        hookTween?.Kill();
        // Invoking onComplete by hand runs endHook even when the pull is still paused or
        // unfinished, so locks and buffs on the character are released when this component is
        // disabled.
        characterTweener?.onComplete?.Invoke();
        characterTweener?.Kill();
        if (stupidEnemy != null)
            stupidEnemy.ReceivedDamage -= breakHook;
    }

    void Update()
    {
        // Cooldown in seconds: attacksPerSeconds 0.5 allows one attempt every 2 s. lastAttackTime
        // is only updated once the distance checks pass.
        if (Time.time - lastAttackTime < 1f / attacksPerSeconds) return;
        IDamagable target = stupidEnemy.currentTarget;
        // Equals(null) also catches a destroyed Unity object held through the interface.
        if (target == null || target.Equals(null)) return;
        Vector3 range_target_position = target.Position;
        var distance = Vector2.Distance(myTransform.position, range_target_position);
        // Only targets between 1.1 times melee range and range are hooked: with MeleeRange 2 and
        // range 10, the distance must be above 2.2 and at most 10.
        if (distance > range || distance <= stupidEnemy.MeleeRange * 1.1f) return;
        lastAttackTime = Time.time;

        tryHookTarget(target);
    }

    /// <summary>
    /// Reused hit buffer of three entries passed by ref to SightCheck, so there is no new array on
    /// each attempt.
    /// </summary>
    RaycastHit2D[] allocCache = new RaycastHit2D[3];

    void tryHookTarget(IDamagable _currentTarget)
    {
        List<Collider2D> colliders = SightCheck.FirstCollidersInSight(1, _currentTarget.Position, myTransform.position,
            range, raycastThickness, ignoredColliders, ref allocCache, sightCheckLayerMask.value);
        if (colliders.Count == 0) return;
        // Only the first collider returned is used. If it has no CharacterBehaviour, no hook
        // happens.
        CharacterBehaviour character = colliders[0].GetComponent<CharacterBehaviour>();
        if (character == null) return;

        if (!canCharacterBeHooked(character)) return;

        IBuffAccounting characterBuff = null;
        EntityBuffs charBuffs = character.GetComponent<EntityBuffs>();
        if (charBuffs != null) characterBuff = charBuffs.BuffAccounting;

        performHook(character, characterBuff);
    }

    /// <summary>
    /// Used before the hook, after the line animation, and on every pull update. It returns false
    /// once the character's grouping handler has arrived at its destination, or when the character
    /// targets a LootableHouse and is that house's SurvivorInBuilding.
    /// </summary>
    bool canCharacterBeHooked(CharacterBehaviour character)
    {
        if (character == null) return false;
        var characterGroupingHandler = character.GetComponent<AbstractForcedGroupingHandler>();
        if (characterGroupingHandler.ArrivedAtDestination) return false;
        if (character.CurrentTarget is LootableHouse house)
            return house.SurvivorInBuilding != character;
        
        return true;
    }

    void performHook(CharacterBehaviour character, IBuffAccounting buff)
    {
        // The IsHooked marker is kept on the character between hooks. An active effect object
        // means a hook is already in progress, so the attempt stops there.
        var isHooked = character.GetComponent<IsHooked>();
        accumulatedDamage = 0f;
        if (isHooked != null)
        {
            var representation = isHooked.EffectRepresentation;
            if(representation.activeSelf) return;
            representation.SetActive(true);
        }
        else
        {
            isHooked = character.gameObject.AddComponent<IsHooked>();
            isHooked.EffectRepresentation = Instantiate(hookedEffectPrefab, character.transform);
        }

        fogRevealer.SetActive(true);
        var lineRenderTransform = lineRenderer.transform;
        
        lineRenderer.enabled = true;
        var startPos = lineRenderTransform.position;
        // Both ends start at the line origin, so the line has no length until hookTween extends
        // it.
        lineRenderer.SetPosition(1, new Vector3(startPos.x, startPos.y, lineRenderHeight));
        lineRenderer.SetPosition(0, new Vector3(startPos.x, startPos.y, lineRenderHeight));
        stupidEnemy.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, 0);
        var dist = Vector2.Distance(stupidEnemy.Position, character.Position);
        // Duration goes from 0.5 s to hookMaxTime by dist/range: range 10, dist 5 and hookMaxTime
        // 2 give 1.25 s. The end point is the enemy's position at this moment. The tween stays
        // paused until hookTween finishes.
        characterTweener = character.transform.DOMove(myTransform.position, Mathf.Lerp(0.5f, hookMaxTime, dist / range))
            .SetEase(Ease.Linear).OnUpdate(() =>
            {
                // Killing here triggers OnKill and so endHook.
                if (!canCharacterBeHooked(character)) characterTweener.Kill();
                var pos = character.transform.position;
                lineRenderer.SetPosition(1, new Vector3(pos.x, pos.y, lineRenderHeight));
                var lineStartPos = lineRenderTransform.position;
                lineRenderer.SetPosition(0, new Vector3(lineStartPos.x, lineStartPos.y, lineRenderHeight));
            }).OnStart(() =>
            {
                // OnStart only runs once the pull is played, so the autonomy lock, the damage
                // listener and the character's speed buff are only applied to a pull that actually
                // starts.
                character.AutonomousLocks.Add(this);
                character.ReceivedDamage += OnCharacterDamaged;
                buff?.AddBuff(this, BuffType.SpeedFactor, 0);
            }).OnComplete(() => endHook(character, buff, isHooked)).OnKill(() => endHook(character, buff, isHooked))
            .Pause();
        // Extends the line's far end from its origin to the character over 0.5 s with OutQuart
        // easing. When it finishes, it either starts the pull or ends the hook if the character
        // became unhookable meanwhile.
        hookTween = DOVirtual.Float(0f, 1f, 0.5f, f =>
        {
            if(lineRenderer == null || lineRenderer.Equals(null)) return;
            var lineRenderTransformPos = lineRenderTransform.position;
            var pos = Vector3.Lerp(lineRenderTransformPos, character.Position, f);
            lineRenderer.SetPosition(1, new Vector3(pos.x, pos.y, lineRenderHeight));
            lineRenderer.SetPosition(0, new Vector3(lineRenderTransformPos.x, lineRenderTransformPos.y, lineRenderHeight));
        }).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            if (canCharacterBeHooked(character))
            {
                characterTweener.Play();
                return;
            }
       
            endHook(character, buff, isHooked);
        });
    }

    /// <summary>
    /// Explosive damage to the hooked character breaks the pull; other damage types don't.
    /// </summary>
    void OnCharacterDamaged(IDamagable arg1, Damage arg2)
    {
        if (arg2.damageType != DamageType.Explosive) return;
        if (characterTweener != null && characterTweener.IsActive()) characterTweener.Kill();
    }

    /// <summary>
    /// Runs on pull completion, pull kill, or an aborted line animation. The character-side cleanup
    /// is skipped if the character was destroyed.
    /// </summary>
    void endHook(CharacterBehaviour character, IBuffAccounting buff, IsHooked isHooked)
    {
        if (character != null && !character.Equals(null))
        {
            character.AutonomousLocks.Remove(this);
            character.ReceivedDamage -= OnCharacterDamaged;
            buff?.RemoveBuff(this, BuffType.SpeedFactor);
            if (isHooked != null && isHooked.EffectRepresentation != null)
            {
                var tongue = isHooked.EffectRepresentation.GetComponentInChildren<TongueWrap>();
                GameObject tongueGameObject = tongue.gameObject;
                tongueGameObject.SetActive(false);
                // The tongue part is hidden at once. After 5 s of scaled time, the whole effect is
                // hidden and the tongue is re-enabled, so the next performHook can show the effect
                // again.
                DOVirtual.DelayedCall(5f, () =>
                {
                    if (isHooked != null && isHooked.EffectRepresentation != null)
                        isHooked.EffectRepresentation.SetActive(false);
                    if (tongueGameObject != null) tongueGameObject.SetActive(true);
                }, false);
            }
        }

        // If the enemy itself is gone, its buff, line and fog revealer are left alone.
        if (stupidEnemy == null || stupidEnemy.Equals(null)) return;
        stupidEnemy.BuffAccounting.RemoveBuff(this, BuffType.SpeedFactor);
        lineRenderer.enabled = false;
        fogRevealer.SetActive(false);
    }

    /// <summary>
    /// Shared z value for every line point set in this class.
    /// </summary>
    readonly int lineRenderHeight = -1;
}
