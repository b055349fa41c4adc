/*
 * In Awake, builds a Character from the serialized skin and fixed stats and hands it to the
 * CharacterBehaviour on the same GameObject.
 */
using UnityEngine;

public class CustomCharacterInitializer : MonoBehaviour
{
    [SerializeField] private CharacterSkinDefinition skin;
   
    private Character character;
    private CharacterBehaviour characterBehaviour;

    private CharacterStats characterStats;
    private CharacterRepresentation representation;

    private void Awake()
    {
        representation = new CharacterRepresentation(skin);
        characterStats = new CharacterStats(1000000,100,100,100,100);
        character = new Character(characterStats, representation);
        // A CharacterBehaviour must be on this GameObject, or the next call runs on null and
        // throws.
        characterBehaviour = GetComponent<CharacterBehaviour>();
        characterBehaviour.AssignCharacter(character);

    }
}
