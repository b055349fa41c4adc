/*
 * While enabled, adds its amount to the spawner's AdditionalSpawnChance and removes it on disable,
 * so several increasers stack.
 */
using UnityEngine;

public class VendingMachineSpawnChanceIncreaser : MonoBehaviour {
	[SerializeField] private float chanceToAdd = 0.5f;

	VendingMachineSpawner spawner;
	void OnEnable() {
		spawner = FindObjectOfType<VendingMachineSpawner>();
		if(spawner != null) {
			spawner.AdditionalSpawnChance += chanceToAdd;
		}
	}

	void OnDisable() {
		if(spawner != null) {
			spawner.AdditionalSpawnChance -= chanceToAdd;
		}
	}
}
