/*
 * Adds an ApplyBuffWhileActive component to the character that applies a SpeedFactor buff every
 * 0.2 seconds to objects on the masked layers within 3 units. UpdateValues finds that component
 * again and recomputes its amount from the current level.
 */
using DG.Tweening;
using UnityEngine;

public class SlowNearbySkill : AbstractCharacterSkill
{
	[SerializeField] private LayerMask mask;
	
	public override void EnableSkill(CharacterBehaviour character)
	{
		var buff = character.gameObject.AddComponent<ApplyBuffWhileActive>();
		buff.EffectInterval = 0.2f;
		buff.EffectRadius = 3f;
		updateBuffAccordingToLevel(character, buff);
		buff.BuffType = BuffType.SpeedFactor;
		buff.EffectLayerMask = mask;
	}
	
	private static void updateBuffAccordingToLevel(CharacterBehaviour character, ApplyBuffWhileActive buff)
	{
		// Level 5 gives 0.9 - 0.1 = 0.8.
		buff.BuffAmount = 0.9f - (0.02f * character.Character.Stats.Level);
	}

	public override void UpdateValues(CharacterBehaviour character)
	{
		var buff = character.GetComponentInChildren<ApplyBuffWhileActive>();
		updateBuffAccordingToLevel(character, buff);
	}
}
