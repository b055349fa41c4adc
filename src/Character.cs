/*
 * Serializable record pairing a character's stats with its representation and a GUID. Name is
 * taken from the representation.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Character {
  [SerializeField] private CharacterRepresentation _representation;
  [SerializeField] private CharacterStats _stats;
  [SerializeField] private string guid;

  /// <summary>
  /// Leaves every field unset; only the two-argument constructor generates a GUID.
  /// </summary>
  public Character() {
  }

  public Character(CharacterStats stats, CharacterRepresentation repr) {
    _stats = stats;
    _representation = repr;

    guid = System.Guid.NewGuid().ToString();
  }

  public string GUID => guid;
  public CharacterStats Stats => _stats;
  public CharacterRepresentation Representation => _representation;

  public string Name => Representation.Name;
}
