/*
 * Emits a random-sized burst of single particles around a given transform, each coloured from a
 * supplied palette, reusing one set of emit parameters.
 */
using UnityEngine;

public class PixelParticleSpawner : MonoBehaviour
{
    private ParticleSystem particles;
    private ParticleSystem.EmitParams emitParams;
    private ParticleSystem.ShapeModule shapeModule;

    private void Awake()
    {
        particles = GetComponent<ParticleSystem>();
        emitParams = new ParticleSystem.EmitParams();
        shapeModule = particles.shape;
    }

    public void DoEmit(Transform pivot, Color[] colors, Vector2 radiusVariation, Vector2 countVariation)
    {
        shapeModule.radius = Random.Range(radiusVariation.x, radiusVariation.y);
        // The position is the offset from this spawner to the pivot. The shape, whose radius was
        // randomized above, spreads each particle around that point.
        emitParams.position = pivot.position - transform.position;
        emitParams.applyShapeToPosition = true;
        // Both bounds are inclusive: (3, 6) yields 3 to 6 particles.
        var amountToEmit = Random.Range((int)countVariation.x, (int)countVariation.y + 1);
        for (int i = 0; i < amountToEmit; i++)
        {
            // Emitting one at a time gives each particle its own colour, so colors must not be
            // empty.
            emitParams.startColor = colors[Random.Range(0, colors.Length)];
            particles.Emit(emitParams, 1);
        }
    }
}
