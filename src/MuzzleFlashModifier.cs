/*
 * While enabled, scales the start size of the particle system under the sibling
 * MeleeAttackRepresentation by a multiplier, and resets it to 1 on disable or destroy.
 */
using UnityEngine;

public class MuzzleFlashModifier : MonoBehaviour
{
    [SerializeField]
    private float multiplier;
    ParticleSystem muzzleParticle;

	void OnEnable () {
        muzzleParticle = transform.parent.GetComponentInChildren<MeleeAttackRepresentation>().GetComponentInChildren<ParticleSystem>();
        var main = muzzleParticle.main;
        main.startSizeMultiplier = multiplier;
	}

    void OnDestroy() {
        cleanup();
    }

    void OnDisable() {
        cleanup();
    }

    void cleanup() {
        // Null when OnEnable never ran, so there is nothing to reset.
        if (muzzleParticle == null)
            return;
        var main = muzzleParticle.main;
        main.startSizeMultiplier = 1.0f;
    }
}
