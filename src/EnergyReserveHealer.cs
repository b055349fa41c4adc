/*
 * Fully heals the on-scene character with the lowest remaining life percentage through the
 * survivor healer, and buffs that character when BuffTarget is set. Missing references are filled
 * in at Start from the singleton lookup or this object.
 */
using System.Linq;
using UnityEngine;

public class EnergyReserveHealer : MonoBehaviour
{
	[SerializeField] private SurvivorHealer healer;
	[SerializeField] private CharacterBuffer buffer;
	private bool buffTarget;

	public bool BuffTarget
	{
		get => buffTarget;
		set => buffTarget = value;
	}
	
	
	private void Start()
	{
		if (healer == null)
		{
			healer = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorHealer>();
		}

		if (buffer == null)
		{
			buffer = GetComponent<CharacterBuffer>();
		}
	}

	public void FullyHealWeakestSurvivor()
	{
		if (healer == null)
		{
			return;
		}
		
		CharacterBehaviour[] characters = FindObjectsOfType<CharacterBehaviour>();

		if (characters == null || characters.Length == 0)
		{
			return;
		}

		// Sorted ascending, so index 0 has the lowest percentage; OrderBy is stable, so on a tie
		// the one FindObjectsOfType returned first wins.
		characters = characters.OrderBy(t => t.RemainingLifePercentage).ToArray();
		CharacterBehaviour target = characters[0];

		// The forced target and an override amount equal to MaxHealth are set before
		// HealAtPosition is called.
		healer.ForcedNextTarget = target;
		healer.TempOverrideHealAmount = target.Character.Stats.MaxHealth;
		healer.HealAtPosition(target.Position);

		if (BuffTarget)
		{
			buffer.BuffCharacter(target);
		}
	}
}
