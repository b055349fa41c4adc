/*
 * Saved scroll position for a shop category.
 */
using System;

[Serializable]
public struct ShopCategoryScrollPosition {
    public string category;
    public float scrollPosition;
}
