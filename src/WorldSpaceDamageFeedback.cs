/*
 * Spawns floating world-space numbers for damage and heals on this object. While enabled, it
 * listens to the child IDamagable's ReceivedDamage and, after a half-second delay, to the
 * character stats' OnHealed. Each handler drops the cases that show nothing and picks a prefab
 * from worldSpaceDamageSetting. displayNumber then takes a pooled text instance, animates it and
 * returns it to the pool.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class WorldSpaceDamageFeedback : MonoBehaviour
{
    private IDamagable damagable;
    private Transform myTransform;

    private CharacterBehaviour character;
    private CharacterStats stats;
    private Tween healSubscribeTween;

    [SerializeField]
    private WorldSpaceDamageSetting worldSpaceDamageSetting;

    [SerializeField]
    private Renderer inSightCheckRenderer;

    private void Awake()
    {
        // Falls back to the first child SpriteRenderer; if there is none, the handlers skip their
        // visibility check.
        if(inSightCheckRenderer == null) {
            inSightCheckRenderer = GetComponentInChildren<SpriteRenderer>();
        }
    }

    private void OnEnable()
    {
        myTransform = transform;

        damagable = GetComponentInChildren<IDamagable>();

        if (damagable != null)
        {
            damagable.ReceivedDamage += DamagableOnReceivedDamage;
        }

        character = GetComponentInChildren<CharacterBehaviour>();

        if (character != null)
        {
            // The heal subscription is deferred through a tween kept in healSubscribeTween, which
            // OnDisable kills, so disabling within the half second leaves no subscription behind.
            healSubscribeTween = DOVirtual.DelayedCall(0.5f, () =>
            {
                stats = character.Character.Stats;
                stats.OnHealed += OnHealed;
            });
        }
    }

    private void OnDisable()
    {
        healSubscribeTween?.Kill();
        healSubscribeTween = null;

        if (damagable != null)
        {
            damagable.ReceivedDamage -= DamagableOnReceivedDamage;
        }

        if (stats != null)
        {
            stats.OnHealed -= OnHealed;
        }
    }

    /// <summary>
    /// Shows the non-critical prefab at an explicit position, without the visibility and damage
    /// type checks that the event handler applies.
    /// </summary>
    public void DamageAtPosition(Damage damage, Vector3 position)
    {
        var text = NumberToString.Format(damage.damage);
        var prefab = worldSpaceDamageSetting.GetPrefab(false);

        displayNumber(text, prefab, position);
    }

    private void DamagableOnReceivedDamage(IDamagable d, Damage damage)
    {
        if (worldSpaceDamageSetting == null)
        {
            return;
        }
        if (inSightCheckRenderer != null && !inSightCheckRenderer.isVisible)
        {
            return;
        }

        if(damage.damageType == DamageType.Starvation)
        {
            return;
        }

        Transform prefab;
        var text = NumberToString.Format(damage.damage);

        // Zero damage counts as blocked: it uses the blocked prefab with the text "0", or shows
        // nothing when that prefab is unset.
        if (damage.damage == 0)
        {
            if (worldSpaceDamageSetting.blockedFeedbackPrefab == null)
            {
                return;
            }

            prefab = worldSpaceDamageSetting.blockedFeedbackPrefab.transform;
            text = "0";
        }
        else
        {
            prefab = worldSpaceDamageSetting.GetPrefab(damage.isCrit);
        }

        displayNumber(text, prefab, myTransform.position);
    }

    private void OnHealed(int amount)
    {
        if (amount <= 0)
        {
            return;
        }

        if (worldSpaceDamageSetting == null)
        {
            return;
        }

        if (inSightCheckRenderer != null && !inSightCheckRenderer.isVisible)
        {
            return;
        }

        var prefab = worldSpaceDamageSetting.healedFeedbackPrefab;

        if(prefab == null)
        {
            return;
        }

        // The localized template receives the formatted amount as its {0} argument.
        string format = Loca.Get("additional_number");
        string s = string.Format(format, NumberToString.Format(amount));

        displayNumber(s, prefab.transform, myTransform.position);
    }

    private void displayNumber(string textToDisplay,
                               Transform prefab, Vector3 pos)
    {
        var trans = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(prefab);

        var txtContainer = trans.GetComponent<TMP_Text>();

        trans.position = pos;
        txtContainer.text = textToDisplay;

        var originalScale = trans.localScale;
        // The number starts at one percent of the prefab's scale and grows to a random multiple of
        // it, so with an original scale of 1 and multiples from 1.2 to 1.5 it ends between 1.2 and
        // 1.5.
        trans.localScale = originalScale * 0.01f;

        var f = worldSpaceDamageSetting;
        trans.DOScale(originalScale * Random.Range(f.MinScaleMultiple,
                                f.MaxScaleMultiple),
                      f.ScaleDuration).SetEase(Ease.InOutBack).SetLoops(f.ScaleLoops, LoopType.Yoyo);

        // The jump target lies one unit away in a random direction in the XY plane, because the
        // normalized unit-circle vector has length 1 and no Z.
        trans.DOJump((trans.position + (Vector3)Random.insideUnitCircle.normalized),
                     f.JumpPower, f.NumJumps, f.JumpDuration).OnComplete(() =>
        {
            trans.DOMoveY(trans.position.y + f.disappearDistance, f.disappearDuration)
            .SetEase(Ease.InExpo).OnComplete(() =>
            {
                // All tweens on the instance are killed before it goes back to the pool, so none
                // keep running on it after reuse.
                trans.DOKill(false);
                GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(trans);
            });
        });
    }
}
