/*
 * Shows a Happy emote when the character's remaining health percentage rises and reaches at least
 * happyHealThreshhold. Each health change is first gated by the heal setting's cooldown and
 * chance. After that, the current percentage is stored for the next comparison.
 */
using UnityEngine;

public class HealedEmoteController : AbstractEmoteController
{

    #region Methods

    protected override void Start()
    {
        base.Start();
        character = GetComponentInParent<CharacterBehaviour>().Character;
        // HealthChanged fires on any change, so damage also runs the cooldown and chance checks.
        character.Stats.HealthChanged += HealthChanged;
    }

    private void OnDestroy()
    {
        if (character != null)
        {
            character.Stats.HealthChanged -= HealthChanged;
        }
    }

    private void HealthChanged(float old, float curr)
    {
        // These early returns skip updating oldHealthPercentage, so a later check compares against
        // an older value.
        if (!healSetting.IsAvailable)
        {
            return;
        }
        if (!healSetting.ShouldOccur)
        {
            return;
        }
        float remainingPercentage = character.Stats.RemainingHealthPercentage;
        if (remainingPercentage > oldHealthPercentage && remainingPercentage >= happyHealThreshhold
            && emoteController.TryToDisplayEmote(Emote.Happy))
        {
            // The cooldown starts only when the emote was actually accepted.
            healSetting.PlaceOnCooldown();
        }
        oldHealthPercentage = character.Stats.RemainingHealthPercentage;
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private EmoteCalculationSetting healSetting;

    [SerializeField]
    private float happyHealThreshhold;

    private float oldHealthPercentage = 1;

    private Character character;

    #endregion Fields
}
