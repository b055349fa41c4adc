/*
 * Run modifier that gives one character boost effect to every alive survivor in the team, tracking
 * who already has it so that a repeated activation only reaches newcomers.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ApplyCharacterBuffToAll : AbstractRunModifier
{
    [SerializeField] private AbstractCharacterBoostEffect effect;

    /// <summary>
    /// Characters that have received the effect; it is checked on activation to avoid applying the
    /// effect twice, and emptied on disable.
    /// </summary>
    private List<CharacterBehaviour> allcharacters = new List<CharacterBehaviour>();
    
    public override void ActivateModifier()
    {
        foreach (var c in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            if (allcharacters.Contains(c)) continue; // this character already has the effect! 
            
            effect.ActivateBoostForCharacter(c);
            allcharacters.Add(c);
        }
    }

    /// <summary>
    /// Removes the effect from the survivors alive at this moment, then forgets the whole list.
    /// </summary>
    public override void DisableModifier()
    {
        foreach (var c in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            effect.DisableBoostForCharacter(c);
        }
        allcharacters.Clear();
    }
}
