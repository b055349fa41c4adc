/*
 * Asset holding the gore settings that DeathGoreEffect reads. These are the gore prefabs it picks
 * from at random, the min and max extra piece count, the optional splatter particles and their
 * chance, and the prefab used to copy the dying sprite.
 */
using UnityEngine;

[CreateAssetMenu(menuName="RA/Gore Preset")]
public class DeathGorePreset : ScriptableObject
{
	[SerializeField]
	private SpriteRenderer[] additionalGoreObjects = null;

	/// <summary>
	/// The max and min are passed to the float overload of Random.Range, so the rolled count can
	/// fall anywhere between them before it is doubled.
	/// </summary>
	[SerializeField]
	private int maxAdditionalGoreObjects = 5;

	[SerializeField]
	private int minAdditionalGoreObjects = 1;

	[SerializeField]
	private ParticleSystem splatterParticles = null;

	[SerializeField]
	private GameObject deathCopyPrefab = null;

	/// <summary>
	/// Compared against Random.value, which lies in 0 to 1. A value of 0.5 spawns particles on
	/// about half of deaths, and 0 turns them off.
	/// </summary>
	[SerializeField]
	private float splatterParticlesChance = 0.5f;

	public ParticleSystem SplatterParticles
	{
		get
		{
			return this.splatterParticles;
		}
	}

	public SpriteRenderer[] AdditionalGoreObjects
	{
		get
		{
			return this.additionalGoreObjects;
		}
	}

	public int MinAdditionalGoreObjects
	{
		get
		{
			return this.minAdditionalGoreObjects;
		}
	}

	public int MaxAdditionalGoreObjects
	{
		get
		{
			return this.maxAdditionalGoreObjects;
		}
	}

	public GameObject DeathCopyPrefab
	{
		get
		{
			return this.deathCopyPrefab;
		}
	}

	public float SplatterParticlesChance
	{
		get
		{
			return this.splatterParticlesChance;
		}
	}
}
