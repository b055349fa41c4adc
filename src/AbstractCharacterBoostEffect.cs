/*
 * Base asset for an effect that is put on and taken off a single character; subclasses implement
 * that pair of calls, and the shared fields supply a localized name, an icon and a description for
 * listings.
 */
using UnityEngine;

public abstract class AbstractCharacterBoostEffect : ScriptableObject, IScriptableObjectGUID, IEncyclopediaEntry
{
    [HideInInspector] [SerializeField] private string guid;
    
    [SerializeField] private string name;
    [SerializeField] private Sprite icon;

    public abstract void ActivateBoostForCharacter(CharacterBehaviour character);
    public abstract void DisableBoostForCharacter(CharacterBehaviour character);

    public string Name => Loca.Get(name);
    public Sprite Icon => icon;
    public virtual string Description => "No description";

    public string GUID => guid;
    /// <summary>
    /// Id returns the raw name key, while Name passes the same key through Loca.Get. __SetGUID
    /// overwrites the serialized id that GUID then returns.
    /// </summary>
    public string Id => name;
    public void __SetGUID(string guid)
    {
        this.guid = guid;
    }
}
