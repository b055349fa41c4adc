/*
 * Builds new characters from one or more skin definitions. A skin is chosen at random, and it
 * supplies the look and the name. The stats are fixed base values.
 */
using UnityEngine;

public class CharacterGenerator {
  public static Character GenerateRandomCharacter(CharacterSkinDefinition[] availableSkins) {
    var characterRepresentation = GenerateRepresentation(availableSkins);
    return new Character(GenerateCharStats(), characterRepresentation);
  }

  public static Character GenerateRandomCharacter(CharacterSkinDefinition availableSkin) {
    return GenerateRandomCharacter(new[] {
      availableSkin
    });
  }

  /// <summary>
  /// Every generated character gets these same base stats; only the skin and name differ.
  /// </summary>
  private static CharacterStats GenerateCharStats() {
    int maxHealth = 200;
    var perception = 50;
    var strength = 100;
    var agility = 100;
    var luck = 100;

    return new CharacterStats(maxHealth,
      perception,
      strength,
      agility,
      luck);
  }

  private static CharacterRepresentation GenerateRepresentation(CharacterSkinDefinition[] availableSkins) {
    // The int overload of Random.Range excludes its upper bound, so any index can be picked. An
    // empty array fails on the index.
    return new CharacterRepresentation(availableSkins[Random.Range(0, availableSkins.Length)]);
  }
}
