/*
 * Randomizes a particle system's particle cap and shape radius once, starts the system, then
 * removes this component.
 */
using UnityEngine;

public class ParticleSystemRandomizer : MonoBehaviour {
    [SerializeField] private float minRadius;
    [SerializeField] private float maxRadius;
    [SerializeField] private int minParticles;
    [SerializeField] private int maxParticles;
    private ParticleSystem particles;
    private void Start()
    {
        particles = GetComponent<ParticleSystem>();
        var main = particles.main;
        // Integer Random.Range excludes its upper bound, so the +1 makes maxParticles reachable.
        main.maxParticles = Random.Range(minParticles, maxParticles+1);
        var shape = particles.shape;
        shape.radius = Random.Range(minRadius, maxRadius);
        particles.Play();
        Destroy(this);
    }
}
