/*
 * Gives a chance, once per wave, to restore a fallen survivor to full health. At wave start a
 * HealthChanged handler is hooked onto each alive survivor, and each delegate is kept per
 * character so that it can be removed later. The first survivor whose health reaches zero or below
 * and passes the roll is healed and stays untargetable until it next receives damage. No other
 * revival happens until the next wave start resets the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/*
 * A character that has the reviver skill has a chance to automatically bring back may death followers with full health.
 * This can only happen once per wave.
 */
public class Reviver : MonoBehaviour {
	[SerializeField] private float chance;
	[SerializeField] private GameObject effectPrefab;


	private RAGameManager gameManager;

	[SerializeField] bool isActive;
	public bool IsActive
	{
		get { return isActive; }
		set { isActive = value; }
	}

	public float Chance
	{
		get { return chance; }
		set { chance = value; }
	}

	private bool resurectedInWave;
	public bool ResurectedInWave
	{
		get { return resurectedInWave; }
		set { resurectedInWave = value; }
	}
	

	private void Start()
	{
		gameManager = RAGameManager.FindInstance();
		gameManager.WaveStarted += StartWave;
		gameManager.WaveWon += EndWave;
		
	}

	private void OnDestroy()
	{
		if(gameManager != null)
		{
			gameManager.WaveStarted -= StartWave;
			gameManager.WaveWon -= EndWave;
		}
	}

	private void StartWave(int obj)
	{
		StartReviver();
	}
	
	public void StartReviver()
	{
		if (!isActive)
			return;
		// Handlers from the previous wave are removed first so that a survivor never carries two.
		// The dictionary keeps the exact delegate instances, because a freshly built lambda could
		// not be unsubscribed.
		foreach (CharacterBehaviour s in cachedActions.Keys) {
			unsubscribeChar(s);
		}
		cachedActions.Clear();
		foreach (var s in SurvivorManager.Instance.AliveSurvivorsInTeam)
		{
			var act = new System.Action<float, float>((o, n) => TryRessurect(s));
			cachedActions.Add(s, act);
			s.Character.Stats.HealthChanged += act;
		}
		resurectedInWave = false;
	}
	
	public void EndWave(int obj)
	{
		if (!isActive)
			return;
		
		foreach(var s in SurvivorManager.Instance.AliveSurvivorsInTeam)
		{
			unsubscribeChar(s);
		}
	}

	private void unsubscribeChar(CharacterBehaviour s) {
		System.Action<float, float> act;
		if (cachedActions.TryGetValue(s, out act))
		{
			// Equals(null) also catches a destroyed Unity object whose C# reference is still set,
			// so its stats are never touched.
			if (s == null || s.Equals(null)) {
				return;
			}
			s.Character.Stats.HealthChanged -= act;
		}
	}

	private readonly Dictionary<CharacterBehaviour, System.Action<float, float>> cachedActions = new Dictionary<CharacterBehaviour, System.Action<float, float>>();

	private void TryRessurect(CharacterBehaviour character)
	{
		if (character.Character.Stats.CurrentHealth > 0 || resurectedInWave)
		{
			return;
		}

		// With Chance 0.3, a roll of 0.5 fails and the survivor stays down.
		if(Random.Range(0f,1f)> Chance)
		{
			return;
		}

		character.Character.Stats.SetCurrentHealth(character.Character.Stats.MaxHealth);

		character.BuffAccounting.AddBuff(this, (int)BuffType.Untargetable, 1);
		resurectedInWave = true;
		Instantiate(effectPrefab, character.transform.position, Quaternion.identity);

		character.ReceivedDamage += RemoveBuff;
		unsubscribeChar(character);
	}

	private void RemoveBuff(IDamagable arg1, Damage arg2)
	{
		var c = arg1 as CharacterBehaviour;
		c.BuffAccounting.RemoveBuff(this, (int)BuffType.Untargetable);
		c.ReceivedDamage -= RemoveBuff;
	}
}
