/*
 * Attaches an invincibility prefab to the lowest-health character within radius 2 of a position.
 * Any nearby character makes the position valid, whatever its health, and with no nearby character
 * nothing is attached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InvincibilityMaker : MonoBehaviour, IPositionValidator {
    [SerializeField] private GameObject invincibilityPrefab;

    public bool ValidPosition(Vector3 pos) {
        return this.weakestCharacterQuery(pos).Any();
    }

    public void GiveInvincibilityAtPosition(Vector3 pos) {
        // OrderBy is stable, so characters with equal current health keep the order of the cast.
        var target = this.weakestCharacterQuery(pos).OrderBy(c => c.Character.Stats.CurrentHealth).FirstOrDefault();
        if (target == null) return;

        Instantiate(this.invincibilityPrefab, target.transform);
    }

    private IEnumerable<CharacterBehaviour> weakestCharacterQuery(Vector3 pos) {
        return from h in Physics2D.CircleCastAll(pos, 2, Vector2.zero) select h.collider
            into c
            select c.GetComponent<CharacterBehaviour>()
            into c
            where c != null
            select c;
    }
}
