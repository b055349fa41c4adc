/*
 * Per-character gate in front of the emote bubble. Start creates this character's own bubble
 * instance and gives it the transform to copy. TryToDisplayEmote refuses while the character is
 * dead or, unless forced, while the global cooldown runs. Otherwise it shows the emote and
 * restarts the cooldown. Damage that leaves the character dead closes the bubble.
 */
using UnityEngine;

public class EmoteController : MonoBehaviour
{

    #region Properties

    public EmoteBubble MyEmoteBubble { get; set; }

    #endregion Properties

    #region Methods

    private void Start()
    {
        // Start needs the parent CharacterBehaviour to exist, since its Character is read right
        // away.
        characterBehaviour = GetComponentInParent<CharacterBehaviour>();
        characterBehaviour.ReceivedDamage += ReceivedDamage;
        character = characterBehaviour.Character;
        MyEmoteBubble = Instantiate(emotePrefab);
        MyEmoteBubble.transToCopy = transToCopy;
    }

    private void OnDestroy()
    {
        if (characterBehaviour != null)
        {
            characterBehaviour.ReceivedDamage -= ReceivedDamage;
        }
    }

    private void ReceivedDamage(IDamagable damagable, Damage damage)
    {
        if (character.Stats.IsDead)
        {
            MyEmoteBubble.CloseBubble();
        }
    }

    public bool TryToDisplayEmote(Emote emote, bool force = false, float duration = -1)
    {
        if (character.Stats.IsDead)
        {
            return false;
        }
        if (!globalSetting.IsAvailable && !force)
        {
            return false;
        }
        // A negative duration, the default, falls back to defaultDisplayTime.
        float durationv = duration < 0 ? defaultDisplayTime : duration;
        MyEmoteBubble.DisplayEmote(emote, durationv);
        // Forced emotes restart the global cooldown too, so ordinary emotes are held back
        // afterwards.
        globalSetting.PlaceOnCooldown();
        return true;
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private EmoteBubble emotePrefab;

    [SerializeField]
    private Transform transToCopy;

    [SerializeField]
    private float defaultDisplayTime;

    [SerializeField]
    private EmoteCalculationSetting globalSetting;

    private CharacterBehaviour characterBehaviour;

    private Character character;

    #endregion Fields
}
