/*
 * Shows the remaining-life fraction of the nearest parent IDamagable as an image fill. It is
 * refreshed on each damage event and 0.1 s after enabling, and can optionally hide itself at full
 * or empty health.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HpBar : MonoBehaviour
{
    IDamagable damagable;
    [SerializeField] Image hpBarFill;
    [SerializeField] bool hideIfFullHealth;
    [SerializeField] bool hideIfEmptyHealth;

    void Start()
    {
        // Needs an IDamagable on this object or a parent; OnDestroy unsubscribes through the same
        // reference.
        damagable = GetComponentInParent<IDamagable>();
        damagable.ReceivedDamage += onEnemyDamage;
    }

    void OnEnable() => DOVirtual.DelayedCall(.1f, () => updateBar());

    void OnDestroy()
    {
        damagable.ReceivedDamage -= onEnemyDamage;
    }

    void onEnemyDamage(IDamagable arg1, Damage arg2)
    {
        updateBar();
    }

    void updateBar()
    {
        // The bar is re-enabled on every update before the hide checks. Because the subscription
        // lasts until OnDestroy, a bar hidden at full health shows again on the next hit.
        gameObject.SetActive(true);
        if (hideIfFullHealth && damagable.RemainingLifePercentage >= 1f) gameObject.SetActive(false);
        if (hideIfEmptyHealth && damagable.RemainingLifePercentage <= 0f) gameObject.SetActive(false);
        hpBarFill.fillAmount = damagable.RemainingLifePercentage;
    }
}
