/*
 * Item container that a character may drag only while its item representation is enabled and the
 * character's remaining life percentage is below the threshold, 0.95 by default. Each character's
 * damagable component is looked up once and cached in a dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class MedkitContainer : ItemContainer, IDraggableLoot
{
	[SerializeField]
	private float healthThresholdToDrag = 0.95f;

	private Dictionary<CharacterBehaviour, IDamagable> characterDamagables = new Dictionary<CharacterBehaviour, IDamagable>();

	public bool IsDraggableBy(CharacterBehaviour character)
	{
		if (!characterDamagables.ContainsKey(character))
		{
			characterDamagables.Add(character, character.GetComponent<IDamagable>());
		}
		IDamagable damagable = characterDamagables[character];
		return itemRepresentation != null && itemRepresentation.enabled && damagable.RemainingLifePercentage < healthThresholdToDrag;
	}

	public void DraggedToCharacter(CharacterBehaviour character)
	{
	}
}
