/*
 * A skill asset that multiplies a character's SpeedFactor by runningSpeedModifier when enabled.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "RA/Skills/RunnerSkill")]
public class RunnerSkill : AbstractCharacterSkill
{
    [SerializeField] float runningSpeedModifier;
    public override void EnableSkill(CharacterBehaviour character)
    {
        // The effect is multiplicative, so enabling twice with 1.2 gives 1.44; UpdateValues leaves
        // the speed unchanged.
        character.SpeedFactor *= runningSpeedModifier;
    }

    public override void UpdateValues(CharacterBehaviour character)
    {
        
    }
}
