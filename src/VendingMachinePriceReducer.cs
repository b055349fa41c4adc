/*
 * While enabled, adds its amount to the spawner's PriceReduction and takes it back on disable, so
 * several reducers stack additively.
 */
using UnityEngine;

public class VendingMachinePriceReducer : MonoBehaviour {

	[SerializeField] float PriceReductionToAdd = 0.25f;

	private VendingMachineSpawner spawner;
	private void OnEnable() {
		spawner = FindObjectOfType<VendingMachineSpawner>();
		if(spawner != null) {
			spawner.PriceReduction += PriceReductionToAdd;
		}
	}
	private void OnDisable() {
		if (spawner != null) {
			spawner.PriceReduction -= PriceReductionToAdd;
		}
	}

}
