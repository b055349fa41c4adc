/*
 * Base asset for a rule that changes a run. Subclasses switch it on with ActivateModifier and off
 * with DisableModifier. The asset also carries a scope, a reset flag, and localized name and
 * description text shown in upper case.
 */
using UnityEngine;

public abstract class AbstractRunModifier : ScriptableObject, IScriptableObjectGUID, IEncyclopediaEntry
{
    [HideInInspector] [SerializeField] private string guid;
    
    [SerializeField] private ModifierScope scope = ModifierScope.Game;
    [SerializeField] private bool needsReset;

    [SerializeField] private string name;
    [SerializeField] private string description;
    [SerializeField] private Sprite icon;

    public abstract void ActivateModifier();
    public abstract void DisableModifier();

    public bool NeedsReset => needsReset;
    /// <summary>
    /// Name and Description are localized and then uppercased, but Id keeps the raw key, so lookups
    /// by Id must not use the display text.
    /// </summary>
    public string Name => Loca.Get(name).ToUpper();
    public ModifierScope Scope => scope;
    public Sprite Icon => icon;
    public virtual string Description => Loca.Get(description).ToUpper();

    public string GUID => guid;

    public string Id => name;

    public void __SetGUID(string guid)
    {
        this.guid = guid;
    }
}
