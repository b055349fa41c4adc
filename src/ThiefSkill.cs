/*
 * Gives the parent character a level-based chance to loot a house a second time. At each wave
 * start it records every LootableHouse's Repeatable flag and subscribes to its Looted and
 * HouseLeft events. A successful roll on this character's loot forces Repeatable to true. The
 * recorded flag is restored on that house's next loot or when the house is left.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThiefSkill : MonoBehaviour {
	private LootableHouse[] lootablesForWave;
	private CharacterBehaviour myChar;
	private RAGameManager gameManager;
	private ProgressLootable currentProgressLootable;
	private readonly List<ProgressLootable> alreadyLooted = new List<ProgressLootable>();

	/*
	 * key: house
	 * value: flag weather house is repeatable or not
	 */
	private readonly Dictionary<LootableHouse,bool> originalRepeatableFlags = new Dictionary<LootableHouse, bool>();

	public float ThiefChance {
		// Level 3 gives 0.02 + 0.06 = 0.08.
		get { return (0.02f+0.02f*myChar.Character.Stats.Level); }
	}
	private void Start()
	{
		myChar = GetComponentInParent<CharacterBehaviour>();
		gameManager = RAGameManager.FindInstance();
		gameManager.WaveStarted += ListenToLootable;
	}

	private void OnDestroy()
	{
		if(gameManager != null)
		{
			gameManager.WaveStarted -= ListenToLootable;
		}
		StopListeningToLootables();
	}

	private void StopListeningToLootables()
	{
		if (lootablesForWave == null)
		{
			return;
		}
		foreach (var lootable in lootablesForWave)
		{
			if (lootable == null)
			{
				continue;
			}
			lootable.Looted -= checkThiefSkill;
			lootable.HouseLeft -= OnHouseLeft;
		}
	}

	private void ListenToLootable(int waveNum)
	{
		StopListeningToLootables();
		lootablesForWave = FindObjectsOfType<LootableHouse>();
		originalRepeatableFlags.Clear();
		alreadyLooted.Clear();
		foreach (var lootable in lootablesForWave)
		{
			originalRepeatableFlags.Add(lootable,lootable.Repeatable);
			lootable.Looted += checkThiefSkill;
			lootable.HouseLeft += OnHouseLeft;
		}
	}

	private void OnHouseLeft(LootableHouse l)
	{
		if (!originalRepeatableFlags.ContainsKey(l))
		{
			return;
		}
		l.Repeatable = originalRepeatableFlags[l];
	}

	private void checkThiefSkill(ProgressLootable obj)
	{
		// Loots by any other looter never roll. A house already made repeatable is restored rather
		// than rolled again, which caps the bonus at one extra loot per house per wave.
		var closerByEnemy = obj.CurrentLooter != myChar;
		var alreadyLootedHouse = alreadyLooted.Contains(obj);
		if(alreadyLootedHouse)
		{
			var house = obj as LootableHouse;
			if (house != null && originalRepeatableFlags.ContainsKey(house))
			{
				obj.Repeatable = originalRepeatableFlags[house];
			}
		}
		if (closerByEnemy || alreadyLootedHouse)
		{
			return;
		}
		if (Random.Range(0f,1f) > ThiefChance)
		{
			return;
		}
		obj.Repeatable = true;
		alreadyLooted.Add(obj as LootableHouse);
	}
}
