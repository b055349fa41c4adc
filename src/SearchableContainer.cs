/*
 * A container that characters search but cannot drag, where starting to unlock assigns the looter.
 * SetupForWave stops its coroutines and clears the looted state and claimers so it can be reused.
 * FillSetup raises WasFilled after the manager adds items.
 */
using System;
using UnityEngine;

public class SearchableContainer : ProgressLootable, IPlayableMapRequired {
	public bool DestroyWholeGameObjectWhenNotPlayable => false;

	public void SetupForWave() {
		StopAllCoroutines();
		WasLootet = false;
		Claimers.Clear();
	}

	private void OnDestroy() {
		var lootShine = gameObject.GetComponentInChildren<LootShine>(true);
		if (lootShine != null) {
			Destroy(lootShine.gameObject);
		}
	}


	public override bool IsDraggableBy(CharacterBehaviour character)
		=> false;

	protected override void onStartUnlocking(CharacterBehaviour character) {
		assignLooter(character);
	}


	public event Action WasFilled;

	public void FillSetup() {
		WasFilled?.Invoke();
	}
}
