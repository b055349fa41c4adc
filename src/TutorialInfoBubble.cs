/*
 * Shows one tutorial page in an info bubble. Callers store the page and page numbers with
 * SetCachedTutorial. ApplyCachedInformation later hides every slot, forces the child bubble to
 * reposition instantly, and fills the title, texts, gifs and page counter from the cached values.
 */
using TMPro;
using UnityEngine;

public class TutorialInfoBubble : AbstractInfoBubble
{
    [SerializeField] TextMeshProUGUI title;
    [SerializeField] TextMeshProUGUI[] bodyTexts;
    [SerializeField] GifPlayer[] gifPlayers;
    [SerializeField] TextMeshProUGUI PageNumberField;

    TutorialPage cachedTutorial;
    int cachedCurrentPageNum;
    int cachedMaxPagesNum;

    public void SetCachedTutorial(TutorialPage tutorial, int currentPageNum, int maxPagesNum)
    {
        cachedTutorial = tutorial;
        cachedCurrentPageNum = currentPageNum;
        cachedMaxPagesNum = maxPagesNum;
    }

    public override void ApplyCachedInformation()
    {
        HideAllContent();

        var dynamicBubble = GetComponentInChildren<DynamicBubble>();

        if (null != dynamicBubble)
        {
            // The flag is set before the null check, so a tail change detected next frame snaps
            // rather than tweens, even when no tutorial is cached.
            dynamicBubble.ForcePositionUpdate = true;
        }

        // With no cached page, every slot stays hidden and the previous title and counter are left
        // untouched.
        if (cachedTutorial == null)
        {
            return;
        }

        title.text = Loca.Get(cachedTutorial.TutorialTitle).ToUpper();

        // Only this page's own segments are shown here, not those of the pages chained after it.
        for (int i = 0; i < cachedTutorial.Content.Length; i++)
        {
            TutorialSegment segment = cachedTutorial.Content[i];

            bodyTexts[i].gameObject.SetActive(true);
            bodyTexts[i].text = Loca.Get(segment.tutorialText).ToUpper();

            if (segment.tutorialGif != null)
            {
                gifPlayers[i].gameObject.SetActive(true);
                gifPlayers[i].SetGif(segment.tutorialGif);
            }
        }

        // The counter shows only for tutorials with more than one page; page 2 of 3 reads "2/3". A
        // single page hides it, though its text is still set.
        PageNumberField.gameObject.SetActive(cachedMaxPagesNum > 1);
        PageNumberField.text = $"{cachedCurrentPageNum}/{cachedMaxPagesNum}";
    }

    private void HideAllContent()
    {
        foreach (var body in bodyTexts)
        {
            body.gameObject.SetActive(false);
        }

        foreach (var gif in gifPlayers)
        {
            gif.gameObject.SetActive(false);
        }
    }
}
