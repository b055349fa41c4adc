/*
 * Encyclopedia lock state (locked, unlocked, seen) and an entry contract with id, icon, name and
 * description.
 */
using UnityEngine;

public enum EncyclopediaUnlockState {
    Locked,
    Unlocked,
    Seen
}

public interface IEncyclopediaEntry {
    string Id {
        get;
    }
    Sprite Icon {
        get;
    }
    string Name {
        get;
    }
    string Description {
        get;
    }
}
