/*
 * Runs a particle system in random bursts forever. Each cycle stops it, waits a random time
 * between minWaitTime and maxWaitTime, plays it, then lets it run a random time between
 * minBurstTime and maxBurstTime.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnvironmentalBirds : MonoBehaviour
{
	[SerializeField] private float minBurstTime;
	[SerializeField] private float maxBurstTime;
	
	[SerializeField] private float minWaitTime;
	[SerializeField] private float maxWaitTime;
	
	
	private ParticleSystem particles;
	
	private void Start()
	{
		particles = GetComponent<ParticleSystem>();
		StartCoroutine(SpawnRoutine());
	}

	IEnumerator SpawnRoutine()
	{
		while (true)
		{
			particles.Stop();
			yield return new WaitForSeconds(UnityEngine.Random.Range(minWaitTime, maxWaitTime));
			particles.Play();
			yield return new WaitForSeconds(UnityEngine.Random.Range(minBurstTime, maxBurstTime));
		}
	}
}
