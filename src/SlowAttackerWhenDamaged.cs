/*
 * When the owner takes direct damage from an enemy, slows that enemy with a speed-factor buff for
 * a set time and shows the item's icon on it. affectedEnemies maps each slowed enemy to its icon,
 * so an enemy is slowed only once at a time. A DOTween delayed call removes the buff and the icon
 * when the time ends. Disabling the component unsubscribes, kills the pending delayed calls and
 * strips every buff still active.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SlowAttackerWhenDamaged : MonoBehaviour
{
    [SerializeField]
    private float slowPercentage;
    [SerializeField]
    private float slowDuration = 2;
    [SerializeField]
    private BaseItemDefinition itemRef;

    private ItemFeedbackManager itemFeedbackManager;
    /// <summary>
    /// Delayed calls not yet run; they are kept so OnDisable can kill them.
    /// </summary>
    private List<Tween> tweens = new List<Tween>();
    /// <summary>
    /// While an enemy is a key here, further hits neither stack nor refresh its slow.
    /// </summary>
    private Dictionary<EntityBuffs, WorldSpaceItemFeedback> affectedEnemies = new Dictionary<EntityBuffs, WorldSpaceItemFeedback>();
    private IDamagable characterDamagable;

    public void SetSlowPercentage(float value)
    {
        slowPercentage = value;
    }

    public void SetSlowDuration(float value)
    {
        slowDuration = value;
    }

    void OnEnable()
    {
        characterDamagable = GetComponent<IDamagable>();
        characterDamagable.ReceivedDamage += OnDamageRecieved;
    }
    void OnDisable()
    {
        if (characterDamagable == null)
        {
            return;
        }

        characterDamagable.ReceivedDamage -= OnDamageRecieved;

        // Killed calls never run, so the loop below removes their buffs directly.
        foreach (Tween tween in tweens)
        {
            tween?.Kill();
        }
        tweens.Clear();

        foreach (var item in affectedEnemies)
        {
            ClearBuffFromEnemy(item.Key, item.Value);
        }
        affectedEnemies.Clear();
    }

    private void OnDamageRecieved(IDamagable damagable, Damage damage)
    {
        // Once the owner is completely damaged it stops listening, but this last hit is still
        // handled.
        if (damagable.IsCompletelyDamaged)
        {
            damagable.ReceivedDamage -= OnDamageRecieved;
        }

        // A zero or negative percentage or duration means no slow at all.
        if (slowPercentage <= 0)
        {
            return;
        }

        if (slowDuration <= 0)
        {
            return;
        }

        // Only direct damage from an IEnemy dealer counts.
        if (damage.dealer == null)
        {
            return;
        }
        if (!(damage.dealer is IEnemy))
        {
            return;
        }
        if (damage.damageType != DamageType.DIRECT)
        {
            return;
        }

        if (itemFeedbackManager == null)
        {
            itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
        }

        EntityBuffs eb = (damage.dealer as MonoBehaviour).GetComponent<EntityBuffs>();
        if (affectedEnemies.ContainsKey(eb))
        {
            return;
        }
        // This component is registered as the buff's source; ClearBuffFromEnemy removes it with
        // the same source and type.
        eb.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, slowPercentage);

        WorldSpaceItemFeedback feedbackInstance =
            itemFeedbackManager.PlaceWorldFeedbackOnCharacterCenter(itemRef.Icon, slowDuration, eb.transform) as WorldSpaceItemFeedback;

        affectedEnemies.Add(eb, feedbackInstance);

        RemoveBuffAfterDelay(eb, feedbackInstance, slowDuration);
    }

    private void RemoveBuffAfterDelay(EntityBuffs enemy, WorldSpaceItemFeedback feedback, float delay)
    {
        // t is declared first so the lambda can capture it and remove its own entry from tweens.
        Tween t = null;
        t = DOVirtual.DelayedCall(delay, () =>
        {
            ClearBuffFromEnemy(enemy, feedback);
            affectedEnemies.Remove(enemy);
            tweens.Remove(t);
        }, false);
        tweens.Add(t);
    }

    private void ClearBuffFromEnemy(EntityBuffs enemy, WorldSpaceItemFeedback feedback)
    {
        // Skips enemies that are gone or destroyed; the icon is still hidden.
        if (enemy != null && !enemy.Equals(null))
        {
            enemy.BuffAccounting.RemoveBuff(this, BuffType.SpeedFactor);
        }

        // Null when the feedback manager's result was not a WorldSpaceItemFeedback.
        if (feedback != null)
        {
            feedback.HideTween();
        }
    }
}
