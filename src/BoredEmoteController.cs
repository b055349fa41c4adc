/*
 * Shows a Bored emote after a random idle span. Update adds up time until it reaches a threshold
 * drawn between the serialized min and max. It then checks the setting's cooldown and chance and
 * asks the shared EmoteController to show the emote. Damage to the character resets the timer, so
 * only undisturbed stretches lead to boredom.
 */
using UnityEngine;

public class BoredEmoteController : AbstractEmoteController
{

    #region Methods

    protected override void Start()
    {
        base.Start();
        characterBehaviour = GetComponent<CharacterBehaviour>();
        characterBehaviour.ReceivedDamage += ReceivedDamage;
        // The first threshold is drawn here, so Update never compares against an unset threshold
        // of zero.
        RefreshBoredTime();
    }

    private void OnDestroy()
    {
        if (characterBehaviour != null)
        {
            characterBehaviour.ReceivedDamage -= ReceivedDamage;
        }
    }

    private void RefreshBoredTime()
    {
        boredTimeCurrent = 0;
        // Float Random.Range includes both ends, so with min 5 and max 10 the next check comes
        // after 5 to 10 seconds.
        boredTimeThreshhold = Random.Range(minBoredTimeThreshhold, maxBoredTimeThreshhold);
    }

    private void ReceivedDamage(IDamagable damagable, Damage damage)
    {
        RefreshBoredTime();
    }

    private void Update()
    {
        if (boredTimeCurrent >= boredTimeThreshhold)
        {
            CheckIfBored();
            // The timer resets even when the emote did not show, so a failed cooldown or chance
            // roll waits a fresh random span.
            RefreshBoredTime();
        }
        boredTimeCurrent += Time.deltaTime;
    }

    private void CheckIfBored()
    {
        if (!boredSetting.IsAvailable)
        {
            return;
        }
        if (!boredSetting.ShouldOccur)
        {
            return;
        }
        if (emoteController.TryToDisplayEmote(Emote.Bored))
        {
            // The cooldown starts only when the controller accepted the emote.
            boredSetting.PlaceOnCooldown();
        }
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private EmoteCalculationSetting boredSetting;

    private CharacterBehaviour characterBehaviour;

    private float boredTimeCurrent;

    [SerializeField]
    private float minBoredTimeThreshhold;

    [SerializeField]
    private float maxBoredTimeThreshhold;

    private float boredTimeThreshhold;

    #endregion Fields
}
