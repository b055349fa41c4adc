/*
 * Splits contentItems into pages of MaxItemsPerPage and creates one Pagenumber per page. Only the
 * current page's items are shown, and its number is highlighted. setupItems must run before
 * paging. pageUp and pageDown wrap around between the first and last page.
 */
using System.Collections.Generic;
using UnityEngine;

public class PageSystem : MonoBehaviour
{
    [SerializeField]
    private GameObject[] contentItems;
    [SerializeField]
    private int maxItemsPerPage;
    [SerializeField]
    private Transform numberPanel;
    [SerializeField]
    private GameObject numberRepresentationPrefab;

    readonly private List<Pagenumber> pageNumbers = new List<Pagenumber>();
    /// <summary>
    /// 7 items at 3 per page gives ceil(2.33), which is 3 pages.
    /// </summary>
    private int numOfPages => Mathf.CeilToInt((float)contentItems.Length / (float)MaxItemsPerPage);
    
    public int Page { get; set; }
    public int MaxItemsPerPage { get => maxItemsPerPage; set => maxItemsPerPage = value; }

    public void setupItems(GameObject[] items){
        contentItems = items;
        for (int i = 1; i <= numOfPages; i++)
        {
            var numObj = Instantiate(numberRepresentationPrefab, numberPanel);
            var num = numObj.GetComponent<Pagenumber>();
            num.setup(i);
            pageNumbers.Add(num);
        }

        // Page numbers start at 1, and changeContent indexes the list with Page minus 1.
        Page = 1;
        changeContent();
    }

    public void pageDown(){
        Page--;
        if(Page < 1){
            // Going below page 1 wraps to the last page.
            Page = numOfPages;
        }
        changeContent();
    }

    void changeContent(){
        foreach (Pagenumber number in pageNumbers)
        {
            number.deactivate();
        }
        pageNumbers[Page-1].activate();

        foreach (var item in contentItems)
        {
            item.SetActive(false);
        }

        // On page 2 with 3 items per page, indices 5 down to 3 are shown. On a short last page,
        // indices past the end fail the length check and are skipped.
        for(var i = Page*MaxItemsPerPage-1; i  >= Page*MaxItemsPerPage-MaxItemsPerPage; i--){
            if(contentItems.Length > i){
                contentItems[i].SetActive(true);
            }
        }
    }

    public void pageUp(){
        Page++;
        if(Page > numOfPages){
            Page = 1;
        }
        changeContent();
    }

}
