/*
 * Asks the spawner to spawn at the position of every character currently in the scene.
 */
using UnityEngine;

public class MultiGroupHeal : MonoBehaviour {
    [SerializeField] private AtPositionSpawner spawner;

    public void SpawnGroupHealOnCharacters() {
        foreach (var character in FindObjectsOfType<CharacterBehaviour>())
            this.spawner.SpawnAtPosition(character.Position);
    }
}
