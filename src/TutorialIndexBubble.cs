/*
 * Fills one tutorial index entry with a title, plus the text and gif of each segment from the page
 * and every page chained after it. Selecting, highlighting and deselecting do nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialIndexBubble : AbstractSelectableIcon
{
    [SerializeField] TMPro.TextMeshProUGUI title;

    [SerializeField] TMPro.TextMeshProUGUI[] bodyTexts;
    [SerializeField] GifPlayer[] gifPlayers;

    public void ApplyTutorial(TutorialPage tutorialPage)
    {
        title.text = Loca.Get(tutorialPage.TutorialTitle).ToUpper();

        List<TutorialSegment> segments = new List<TutorialSegment>();

        // Following followingTutorial merges a chain of pages into one entry, stopping at the
        // first page with no follower. For example, pages with 2 and 3 segments fill slots 0 to 4.
        while (tutorialPage != null)
        {
            segments.AddRange(tutorialPage.Content);
            tutorialPage = tutorialPage.followingTutorial;
        }

        // Each segment uses the text and gif slot at its own index, so the serialized arrays need
        // at least as many slots as there are combined segments. A segment without a gif leaves
        // its gif slot unchanged.
        for (int i = 0; i < segments.Count; i++)
        {
            TutorialSegment segment = segments[i];

            bodyTexts[i].gameObject.SetActive(true);
            bodyTexts[i].text = Loca.Get(segment.tutorialText).ToUpper();

            if (segment.tutorialGif != null)
            {
                gifPlayers[i].gameObject.SetActive(true);
                gifPlayers[i].SetGif(segment.tutorialGif);
            }
        }
    }

    public override void Deselect()
    {

    }

    public override void Highlight()
    {
    }

    public override void Select()
    {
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
