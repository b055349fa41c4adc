/*
 * A tab that displays a category icon and joins the given toggle group. When toggled on, it asks
 * the parent encyclopedia panel to select its category. SetCategory must run first, since it
 * caches the category and the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EncyclopediaCategoryTab : MonoBehaviour
{
    [SerializeField] Image imageField;

    EncyclopediaPanel encyclopediaPanel;

    EncyclopediaCategory category;

    public void SetCategory(EncyclopediaCategory _category, ToggleGroup toggleGroup)
    {
        category = _category;
        encyclopediaPanel = GetComponentInParent<EncyclopediaPanel>();

        imageField.sprite = category.CategoryIcon;
        imageField.SetNativeSize();

        GetComponent<Toggle>().group = toggleGroup;

        //New entry bubble
        NewEncyclopediaEntryBubble newEntryBubble = GetComponent<NewEncyclopediaEntryBubble>();

        // Registers the category with this tab's new-entry marker, then rescans for new entries.
        newEntryBubble.Categories.Add(category);
        newEntryBubble.FindNewEntries();
    }

    public void HandleToggle(bool on)
    {
        // Toggle groups also report false for the tab being switched off. Only the tab switched on
        // triggers selection.
        if (!on)
        {
            return;
        }

        encyclopediaPanel?.SelectCategory(category);
    }
}
