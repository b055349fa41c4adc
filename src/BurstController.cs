/*
 * Every two seconds, emits one particle from each listed system and plays it, repeating while the
 * list is non-empty. The first burst comes after the first wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BurstController : MonoBehaviour {

    public List<ParticleSystem> particleSystems;

    private void Start() {
        StartCoroutine(EmitBursts());
    }
    IEnumerator EmitBursts() {
        do {
            yield return new WaitForSeconds(2);
            foreach (var item in particleSystems) {
                item.Emit(1);
                item.Play();
            }
        } while (particleSystems.Count > 0);
        yield return null;
    }
}
