/*
 * Each frame, sets the particle shape radius to the pulsing area's EffectRadius and scales the
 * emission rate by the same ratio. OnDisable restores the original radius and emission rate.
 */
using UnityEngine;

public class RepresentEffectAreaSizeInParticleSystem : MonoBehaviour
{
	[SerializeField]
	private PulsingAreaOfEffect areaToRepresent = null;

	/// <summary>
	/// Particle module structs act as handles into the system, so assigning to these stored copies
	/// changes the live particle system.
	/// </summary>
	private ParticleSystem.EmissionModule emission;

	private ParticleSystem.MinMaxCurve initialEmissionRateOverTime;

	private float initialRadius;

	[SerializeField]
	private ParticleSystem myParticleSystem = null;

	private ParticleSystem.ShapeModule shape;

	private void OnEnable()
	{
		this.shape = this.myParticleSystem.shape;
		this.emission = this.myParticleSystem.emission;
		this.initialEmissionRateOverTime = this.emission.rateOverTime;
		this.initialRadius = this.shape.radius;
	}

	private void OnDisable()
	{
		this.emission.rateOverTime = this.initialEmissionRateOverTime;
		this.shape.radius = this.initialRadius;
	}

	private void Update()
	{
		float effectRadius = this.areaToRepresent.EffectRadius;
		this.shape.radius = effectRadius;
		// Only the constant of the original curve is scaled. For example, a base radius of 2, a
		// base rate of 10 and an effect radius of 3 give a rate of 15.
		this.emission.rateOverTime = new ParticleSystem.MinMaxCurve(this.initialEmissionRateOverTime.constant * (effectRadius / this.initialRadius));
	}
}
