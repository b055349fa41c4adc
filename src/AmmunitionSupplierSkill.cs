/*
 * Every delay seconds, tops up the clip of each character found within radius on the masked
 * layers. The loop starts on every enable and runs until Unity stops the coroutine on disable.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class AmmunitionSupplierSkill : MonoBehaviour {
    [SerializeField] private float delay;
    [SerializeField] private LayerMask mask;
    [SerializeField] private float radius;
    [SerializeField] private float refillFactor;

    private void OnEnable() {
        StartCoroutine(giveAmmo());
    }

    private IEnumerator giveAmmo() {

        while (true) {
            yield return new WaitForSeconds(delay);
            foreach (var character in Physics2D.OverlapCircleAll(transform.position, radius, mask.value)
                   .Select(c => c.GetComponent<CharacterBehaviour>())
                   .Where(t => t != null)
                   .ToArray()) {
                var slot = character.Character.Stats.WeaponItemSlot;
                if (slot != null) {
                    // Adds a truncated share of clip size, e.g. AmmoInClip 30 and refillFactor 0.2
                    // add 6; the sum is not capped in this method.
                    slot.CurrentAmmoInClip = slot.CurrentAmmoInClip + (int)(slot.AmmoInClip * refillFactor);
                }
            }
        }
    }
}
