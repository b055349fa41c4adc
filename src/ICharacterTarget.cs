/*
 * Anything a character can target by position.
 */
using UnityEngine;

public interface ICharacterTarget {
    Vector3 Position {
        get;
    }
}
