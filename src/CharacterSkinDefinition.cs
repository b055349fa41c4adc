/*
 * Defines one character skin asset: its sprite, name sources, quotes, optional skill, hurt and
 * death sounds, and unlock code. It also serves as an encyclopedia entry, supplying Id, Icon, a
 * localized Name and a Description. Names come from the fixed overrides when they are set, and
 * otherwise from the random name generators.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "RA/Character Skin")]
public class CharacterSkinDefinition : ScriptableObject, IEncyclopediaEntry {

    /// <summary>
    /// Also read under its former serialized name, so older assets keep their value. This id also
    /// keys the localized name and the unlock list.
    /// </summary>
    [SerializeField, FormerlySerializedAs("skinName")] private string skinId;

    [PreviewField] [SerializeField] private Sprite characterSkin;

    [SerializeField] private string OverrideFirstName;
    
    [SerializeField] private string OverrideLastName;

    [SerializeField] private NameGenerator forenameGenerator;

    [SerializeField] private NameGenerator surnameGenerator;

    [SerializeField] private QuoteGenerator quoteGenerator;
    
    [SerializeField] private QuoteGenerator victoryQuoteGenerator;

    [SerializeField] private bool isSpecialSkin;

    public string UnlockCode => unlockCode;

    public bool SelectableForStart => selectableForStart;

    [SerializeField] private AbstractCharacterSkill skill;
    [SerializeField] private VariableSound hurtSound;
    [SerializeField] private VariableSound deathSound;
    [SerializeField] private string unlockCode;
    [SerializeField] private bool selectableForStart;

    public AbstractCharacterSkill Skill => skill;
    
    public bool IsSpecialSkin => isSpecialSkin;

    public Sprite CharacterSkin => characterSkin;
    public QuoteGenerator MyQuoteGenerator => quoteGenerator;
    
    public QuoteGenerator VictoryQuoteGenerator => victoryQuoteGenerator;

    public VariableSound HurtSound => hurtSound;

    public VariableSound DeathSound => deathSound;

    

    public string Id => skinId;
    public Sprite Icon => characterSkin;
    public string Name => Loca.Get("skins/"+skinId);

    public string Description {
        get {
            // A skin that is not selectable for start describes its own skill, or shows nothing
            // without one. Start-selectable skins show a shared random-skill text instead.
            if (!selectableForStart) {
                return skill != null ? skill.GetDynamicDescription(0) + skill.AddCalculation(true) : "";
            } else {
                return Loca.Get("survivor_skills/random_skill");
            }
        }
    }
    
    public string GenerateFirstName() {
        // An empty override, not just a null one, falls back to the generator.
        return string.IsNullOrEmpty(OverrideFirstName) ? forenameGenerator.RandomName() : OverrideFirstName;
    }
    
    public string GenerateLastName() {
        return string.IsNullOrEmpty(OverrideLastName) ? surnameGenerator.RandomName() : OverrideLastName;
    }
}
