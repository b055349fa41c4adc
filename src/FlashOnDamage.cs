/*
 * Flashes the sprite in a colour chosen by damage type whenever the sibling IDamagable reports
 * non-zero damage. Start subscribes to the event and OnDestroy unsubscribes. The blinking flag
 * ignores new hits until the current flash's tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class FlashOnDamage : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    private IDamagable myDamagable;
    private Tween blinkTween;

    private bool blinking;

    private void Start()
    {
        myDamagable = GetComponent<IDamagable>();

        if (myDamagable != null)
        {
            myDamagable.ReceivedDamage += TakeDamage;
        }
    }

    private void OnDestroy()
    {
        if (myDamagable != null)
        {
            myDamagable.ReceivedDamage -= TakeDamage;
        }
    }

    private void TakeDamage(IDamagable damagable, Damage damage)
    {
        if (damage.damage == 0f)
        {
            return;
        }

        var blinkColor = Color.red;

        // Damage types not listed here keep the red default.
        switch (damage.damageType)
        {
            case DamageType.Fire:
                blinkColor = Color.yellow;
                break;

            case DamageType.Poison:
                blinkColor = Color.green;
                break;

            case DamageType.Normal:
                blinkColor = Color.red;
                break;
        }

        this.blinkColor(blinkColor);
    }

    private void blinkColor(Color color)
    {
        if (!blinking)
        {
            blinking = true;
            blinkTween?.Kill();
            // Two yoyo loops of 0.125 s each go to the colour and back, taking about 0.25 s in
            // total. A blendable tween combines with other colour tweens on the same renderer
            // instead of overriding them.
            blinkTween = spriteRenderer.DOBlendableColor(color, .125f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Flash)
                .OnComplete(() => blinking = false);
        }
    }
}
