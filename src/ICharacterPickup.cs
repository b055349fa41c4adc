/*
 * Pickup that equips onto a character and shows an icon.
 */
using UnityEngine;

public interface ICharacterPickup {
    void Equip(CharacterBehaviour character);
    Sprite Icon {
        get;
    }
}
