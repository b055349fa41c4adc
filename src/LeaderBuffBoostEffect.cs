/*
 * Character boost that adds each configured buff to the character's buff accounting, with this
 * asset as the source, and removes those buff types again on disable.
 */
using System.Linq;
using UnityEngine;

public class LeaderBuffBoostEffect : AbstractCharacterBoostEffect
{
    [SerializeField] private BuffDefinition[] buffs;
    [SerializeField] private string description;
    
    public override string Description
    {
        get
        {
            // Each amount is shown as a percentage string, so 0.15 fills its placeholder as 15;
            // the placeholders follow the order of the buffs.
            var amounts = buffs.Select(t => (t.amount * 100).ToString()).ToArray();
            return string.Format(Loca.Get(description), amounts);
        }
    }

    public override void ActivateBoostForCharacter(CharacterBehaviour character)
    {
        var buffAccounting = character.BuffAccounting;
        foreach (var buff in buffs)
        {
            // Buffs are keyed by this asset, so the removal below takes off only the entries this
            // effect added.
            buffAccounting.AddBuff(this, (int) buff.type, buff.amount);
        }
    }

    public override void DisableBoostForCharacter(CharacterBehaviour character)
    {
        var buffAccounting = character.BuffAccounting;
        foreach (var buff in buffs)
        {
            buffAccounting.RemoveBuff(this, (int)buff.type);
        }
    }
}
