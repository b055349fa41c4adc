/*
 * Lays inventory items out as pages of a grid with collums items per row. Subclasses split the
 * items into pages. DisplayCurrentPage rebuilds the content and refreshes the page label. Update
 * turns the page buttons into wrapping page changes while the panel is expanded.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Navigation = UnityEngine.UI.Navigation;

public abstract class AbstractGridInventoryPanel : AbstractInventoryPanel
{
    protected const string cancelButtonString = "UICancel";
    protected const string nextPageButtonString = "PageRight";
    protected const string previousPageString = "PageLeft";
    
    [SerializeField] protected int collums;
    [SerializeField] protected int maxRows;
    [SerializeField] protected GameObject navigationButtons;
    [SerializeField] protected TextMeshProUGUI pageNumberDisplay;
    protected int pageIndex;

    protected List<List<IEquipable>> pages = new List<List<IEquipable>>();

    protected abstract void GeneratePagesData(IEquipable[] items);

    public void DisplayCurrentPage()
    {
        CleanUpAllChildren();
        PopulateWithItems();
        // The label is one-based: pageIndex 1 of 3 pages shows 2/3.
        pageNumberDisplay.text = string.Format("{0}/{1}", pageIndex + 1, pages.Count);
        
        OpenPanel();
    }

    protected override void SetupUnityNavigation()
    {
        for (int i = 0; i < spawnedItems.Count; i++)
        {
            Navigation navigation = new Navigation()
            {
                mode = Navigation.Mode.Explicit,
            };

            // Up and down move by one row. With 4 columns and 10 items, item 5 goes up to 1 and
            // down to 9, while item 6 gets no down link because index 10 does not exist.
            if (i >= collums)
            {
                navigation.selectOnUp = spawnedItems[i - collums].MyButton;
            }
            if (i < spawnedItems.Count - collums)
            {
                navigation.selectOnDown = spawnedItems[i + collums].MyButton;
            }

            int x = i % collums;
            // Right links stay inside the row and stop at the last item. With 4 columns, item 3
            // has no right neighbour, and neither does item 9 of 10.
            if (x < collums - 1 && i < spawnedItems.Count - 1)
            {
                navigation.selectOnRight = spawnedItems[i + 1].MyButton;
            }
            if (x > 0)
            {
                navigation.selectOnLeft = spawnedItems[i - 1].MyButton;
            }

            spawnedItems[i].MyButton.navigation = navigation;
        }
    }

    public void NextPage()
    {
        if (pages.Count > 1)
        {
            pageIndex++;
            // Mathf.Repeat wraps the index, so with 3 pages stepping forward from 2 gives 0 and
            // stepping back from 0 gives 2.
            pageIndex = Mathf.RoundToInt(Mathf.Repeat(pageIndex, pages.Count));
            DisplayCurrentPage();
        }
    }

    public void PreviousPage()
    {
        if (pages.Count > 1)
        {
            pageIndex--;
            pageIndex =  Mathf.RoundToInt(Mathf.Repeat(pageIndex, pages.Count));
            DisplayCurrentPage();
        }
    }

    protected virtual void Update()
    {
        if (IsExpanded && inputInformation.GetButtonDown(nextPageButtonString, false))
        {
            NextPage();
        }
        if (IsExpanded && inputInformation.GetButtonDown(previousPageString, false))
        {
            PreviousPage();
        }
    }
}
