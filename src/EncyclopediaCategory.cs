/*
 * Defines an encyclopedia category asset with a name, an icon and grid layout values. Subclasses
 * supply the entries through Contents.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class EncyclopediaCategory : ScriptableObject
{
    [SerializeField] string categoryName;
    public string CategoryName => categoryName;
    
    [SerializeField] Sprite categoryIcon;
    public Sprite CategoryIcon => categoryIcon;

    public Vector2 IconSize;
    public Vector2 IconSpacing;
    public Vector2Int GridSize;

    public bool forceIconSize;
    /// <summary>
    /// The inspector only shows the override size when forceIconSize is ticked.
    /// </summary>
    [ShowIf("forceIconSize")]
    public Vector2 IconSizeOverride;

    public abstract IEncyclopediaEntry[] Contents { get; }
}
