/*
 * Types out localized texts one at a time. Each nextText call either completes the running typing
 * tween or moves on to the next text. BubbleFinished becomes true once the last text is passed, or
 * at start if the list is empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour
{
    public bool BubbleFinished { get; private set; }

    [SerializeField]
    private GameObject textReadyIcon;
    [SerializeField]
    private string[] textStrings;
    [SerializeField]
    private VariableSound speechSound;

    private Text bubbleText;
    private Tween myTween;
    private int bubbleIndex;

    private void Start()
    {
        if (textStrings.Length == 0)
        {
            BubbleFinished = true;
            return;
        }

        showText();
    }

    public void nextText()
    {
        if (BubbleFinished)
        {
            return;
        }

        if (myTween == null || !myTween.IsActive())
        {
            // With two texts, advancing after the second makes the index 2, which is past the last
            // index 1, so the bubble finishes without showing anything new.
            bubbleIndex++;
            if (bubbleIndex > textStrings.Length - 1)
            {
                BubbleFinished = true;
                return;
            }

            showText();
        }
        else
        {
            // Completing the tween shows the full text at once and fires its completion, which
            // shows the ready icon.
            myTween.Complete();
        }
    }

    private void showText()
    {
        bubbleText = GetComponentInChildren<Text>();
        textReadyIcon.SetActive(false);
        var text = Loca.Get(textStrings[bubbleIndex]);
        bubbleText.text = text;
        bubbleText.text = string.Empty;
        // Independent update keeps the typing running while the time scale is zero.
        myTween = bubbleText.DOText(text, 1.5f).SetEase(Ease.Linear).OnComplete(showreadyIcon).SetUpdate(true);
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(speechSound);
    }

    private void showreadyIcon()
    {
        textReadyIcon.SetActive(true);
    }

}
