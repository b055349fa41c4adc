/*
 * Speech bubble that shows an emote icon. DisplayEmote stops pending display coroutines and, if
 * the bubble is open, closes it with the next display passed as the callback. The next display
 * waits a random delay of up to maxRandomDelay before opening with the emote's sprite. Emotes
 * mapped to several sprites play them once as frames, one every animationFrameDelay seconds.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EmoteBubble : BasicBubble
{

    #region Methods

    public void DisplayEmote(Emote emote, float duration = -1)
    {
        // Stopping all coroutines drops delays still pending from an earlier call, so only the
        // latest emote gets shown.
        StopAllCoroutines();
        TweenCallback delayedStart = delegate ()
        {
            StartCoroutine(DelayedDisplayEmote(emote, duration));
        };
        if (isDisplaying)
        {
            CloseBubble(delayedStart);
        }
        else
        {
            delayedStart();
        }
    }

    IEnumerator DelayedDisplayEmote(Emote emote, float duration = -1)
    {
        // Staggers bubbles so several characters reacting to the same event do not open in the
        // same frame.
        yield return new WaitForSeconds(Random.Range(0, maxRandomDelay));
        OpenBubble(duration);
        SetEmoteImage(emote);
    }

    private void SetEmoteImage(Emote emote)
    {
        if (animRoutine != null)
        {
            StopCoroutine(animRoutine);
        }
        Sprite[] usedSprites = null;
        // There is no break, so if several mappings share a key, the last one wins.
        foreach (var emoteMapping in emoteMappings)
        {
            if (emoteMapping.emoteKey == emote)
            {
                usedSprites = emoteMapping.sprites;
            }
        }
        // A missing or empty mapping clears the icon rather than leaving the previous emote
        // visible.
        if (usedSprites == null || usedSprites.Length < 1)
        {
            emoteField.sprite = null;
        }
        else if (usedSprites.Length == 1)
        {
            emoteField.sprite = usedSprites[0];
        }
        else
        {
            animRoutine = StartCoroutine(AnimatedIconRoutine(usedSprites));
        }
    }

    IEnumerator AnimatedIconRoutine(Sprite[] sprites)
    {
        WaitForSeconds delay = new WaitForSeconds(animationFrameDelay);
        // The loop runs once, and the last sprite stays shown after it ends.
        for (int i = 0; i < sprites.Length; i++)
        {
            emoteField.sprite = sprites[i];
            yield return delay;
        }
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private float maxRandomDelay;

    [SerializeField]
    private Image emoteField;

    [SerializeField]
    private float animationFrameDelay = 0.3f;

    [SerializeField]
    private EmoteMapping[] emoteMappings;

    private Coroutine animRoutine;

    #endregion Fields
}
