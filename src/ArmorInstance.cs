/*
 * Equipped armor state: Equip fills the block pool from the armor type and puts the instance in
 * the character's armor slot. ReduceDamage subtracts ArmorValue from each hit while the pool can
 * cover it. For example, ArmorValue 5, pool 20 and a hit of 8 return 3 and leave 12; a hit larger
 * than the remaining pool passes through unchanged.
 */
using UnityEngine;

public class ArmorInstance : ICharacterPickup {
  public ArmorItem ArmorType { get; set; }

  public float RemainingBlockAmount { get; private set; }

  public Sprite Icon => ArmorType.Icon;

  public void Equip(CharacterBehaviour character) {
    RemainingBlockAmount = ArmorType.BlockAmount;
    character.Character.Stats.ArmorSlot = this;
  }

  public float ReduceDamage(float inputDamage) {
    float returnDamage = inputDamage;

    if (RemainingBlockAmount >= inputDamage) {
      returnDamage = inputDamage - ArmorType.ArmorValue;

      if (returnDamage < 0f) {
        returnDamage = 0f;
      }

      RemainingBlockAmount -= Mathf.Clamp(inputDamage, 0f, inputDamage);
    }

    return returnDamage;
  }
}
