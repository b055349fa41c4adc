/*
 * Pages through a set of instruction objects and keeps one of them active. Each move hides all
 * pages, shifts pageIndex, and lets UpdateButtons show the current page.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionsPanel : MonoBehaviour
{
    [SerializeField] private Button nextButton;
    [SerializeField] private Button previousButton;

    [SerializeField] private GameObject[] pages;

    private int pageIndex;

    private void Start()
    {
        ResetPages();
        UpdateButtons();
    }

    public void ResetPages()
    {
        foreach (GameObject t in pages)
        {
            t.SetActive(false);
        }
    }

    public void NextPage()
    {
        ResetPages();
        pageIndex++;

        UpdateButtons();
    }

    public void PrevoiusPage()
    {
        ResetPages();

        pageIndex--;

        UpdateButtons();
    }

    private void UpdateButtons()
    {
        // Example with three pages: index 0 disables Previous and index 2 disables Next; nothing
        // else keeps pageIndex in range.
        previousButton.interactable = pageIndex > 0;
        nextButton.interactable = pageIndex < pages.Length - 1;

        pages[pageIndex].SetActive(true);
    }
}
