/*
 * Attaches an infection prefab to the lowest-health character within radius 2 of a position that
 * doesn't already carry an Infection. Nothing happens if no such character is found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HealInfecter : MonoBehaviour {
    [SerializeField] private GameObject infectionPrefab;

    public void GiveInfection(Vector3 pos) {
        // The filter runs before the ordering, so an infected character is skipped even if it has
        // the lowest health.
        var target = this.weakestCharacterQuery(pos).Where(t => t.GetComponentInChildren<Infection>() == null)
            .OrderBy(c => c.Character.Stats.CurrentHealth)
            .FirstOrDefault();
        if (target == null) return;

        Instantiate(this.infectionPrefab, target.transform);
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
