/*
 * Marks a house for tutorial map generation, exposing a skin, forced prefabs and a survivor-house
 * flag.
 */
using MapGeneration;
using UnityEngine;

public class TutorialHouseSpawnMarker : MonoBehaviour
{
	[SerializeField]
	private CharacterSkinDefinition characterSkin;

	[SerializeField]
	private bool treatAsSurvivorHouse;

	[SerializeField]
	private GameObject[] forcedPrefabs;

	public bool TreatAsSurvivorHouse => treatAsSurvivorHouse;

	public CharacterSkinDefinition CharacterSkin => characterSkin;

	public GameObject[] ForcedPrefabs => forcedPrefabs;

	/// <summary>
	/// Checks only the first marker found under the parent. With survivorHouse false any marker
	/// matches; with true the marker must also have treatAsSurvivorHouse set.
	/// </summary>
	public static bool ContainsMarker(Transform houseParent, bool survivorHouse)
    {
		var marker = houseParent.GetComponentInChildren<TutorialHouseSpawnMarker>();
		if (marker == null)
			return false;
		if (survivorHouse && !marker.treatAsSurvivorHouse)
			return false;

		return true;
	}
}
