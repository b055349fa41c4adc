/*
 * Checks whether a position is valid.
 */
using UnityEngine;

public interface IPositionValidator {
    bool ValidPosition(Vector3 pos);
}
