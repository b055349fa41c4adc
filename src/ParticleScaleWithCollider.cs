/*
 * Caches the ParticleSystem and CircleCollider2D on the same GameObject each time the component is
 * enabled.
 */
using UnityEngine;

public class ParticleScaleWithCollider : MonoBehaviour
{
    private CircleCollider2D collider;
    private ParticleSystem particle;

    private void OnEnable()
    {
        particle = GetComponent<ParticleSystem>();
        collider = GetComponent<CircleCollider2D>();
    }
}
