/*
 * Equipable item with icon, name, description and a settable equipped flag whose changes raise
 * EquipStatusChanged.
 */
using System;
using UnityEngine;

public interface IEquipable {
    Sprite Icon {
        get;
    }
    string Name {
        get;
    }
    string Description {
        get;
    }

    bool IsEquipped {
        get;
        set;
    }

    event Action<IEquipable> EquipStatusChanged;
}
