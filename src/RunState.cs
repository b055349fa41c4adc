/*
 * Holds the serializable state of one run: characters, day, food, parts, threat level, the chosen
 * difficulty and specialization, and the seeded generators the run draws from. RunStateFactory
 * keeps one shared RunState. Instance creates one with seed 0 on first access, ResetInstance
 * replaces it with a randomly seeded one, and InjectInstance installs a given object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RandomNumberGeneration;
using Random = RandomNumberGeneration.Random;

public class RunStateFactory
{
	private static RunState _instance;

	public static RunState Instance
	{
		get { return _instance ?? (_instance = new RunState()); }
	}

	public static void ResetInstance()
	{
		// UnityEngine's integer Range excludes the max, so seeds fall between 0 and int.MaxValue -
		// 1.
		_instance = new RunState(UnityEngine.Random.Range(0, int.MaxValue));
	}

	public static void InjectInstance(RunState runState) {
		_instance = runState;
	}
}

[Serializable]
public class RunState
{
	[SerializeField]
	private int _foundMapPieces;
	[SerializeField]
	private Character[] characters;
	[SerializeField]
	public int currentDay;
	[SerializeField]
	private string dailyIdentifier;
	[SerializeField]
	private string difficultyId;
	[SerializeField]
	private bool distributedFood;
	[SerializeField]
	private int foodAmount;
	[SerializeField]
	private bool hasEventChoice;
	[SerializeField]
	private int parts;
	[SerializeField]
	private Random randomGeneratorForRun;
	[SerializeField]
	private Random randomItemGenerator;
	[SerializeField]
	private Random randomPowerGenerator;
	[SerializeField]
	private Random randomSkillGenerator;
	[SerializeField]
	private string specializationId;
	[SerializeField]
	private int threatLevel;
	[SerializeField]
	private string extraMissionString;

	/// <summary>
	/// It has no SerializeField, so Unity serialization leaves it out; only __DebugChangeSeed
	/// assigns it.
	/// </summary>
	private WeaponGeneratorState randomWeaponGenerator;



	public RunState() : this(0) {}



	public RunState(int Seed)
	{
		__DebugChangeSeed(Seed);
		currentDay = 0;
	}


	public string DifficultyId
	{
		get { return difficultyId; }
	}

	public int FoundMapPieces
	{
		get { return _foundMapPieces; }
		set { _foundMapPieces = value; }
	}

	public int CurrentDay
	{
		get { return currentDay; }
		set { currentDay = value; }
	}

	public Character[] Characters
	{
		get { return characters; }
	}

	public Random RandomGeneratorForRun
	{
		get { return randomGeneratorForRun; }
	}

	public int Parts
	{
		get { return parts; }
		set { parts = value; }
	}

	public string SpecializationId
	{
		get { return specializationId; }
	}

	public Random RandomItemGenerator
	{
		get { return randomItemGenerator; }
	}

	public Random RandomPowerGenerator
	{
		get { return randomPowerGenerator; }
	}

	public Random RandomSkillGenerator
	{
		get { return randomSkillGenerator; }
	}

	public WeaponGeneratorState RandomWeaponGenerator
	{
		get { return randomWeaponGenerator; }
	}

	public int FoodAmount
	{
		get { return foodAmount; }
		set { foodAmount = value; }
	}

	public bool HasEventChoice
	{
		get { return hasEventChoice; }
		set { hasEventChoice = value; }
	}

	public bool DistributedFood
	{
		get { return distributedFood; }
		set { distributedFood = value; }
	}

	public int ThreatLevel
	{
		get { return threatLevel; }
		set { threatLevel = value; }
	}

    public string ExtraMissionString
    {
        get { return extraMissionString; }
        set { extraMissionString = value; }
    }

    public void PropagateRandomGenStates()
	{
		// Only the four Random generators are propagated; the weapon generator state is not
		// included.
		foreach (Random r in new Random[] { randomGeneratorForRun, randomItemGenerator, randomPowerGenerator, randomSkillGenerator })
		{
			r.PropagateState();
		}
	}

	public void __DebugChangeSeed(int Seed)
	{
		// The run, item and power generators share one seed, while the skill generator uses Seed +
		// 1, so seed 10 starts three at 10 and one at 11. The previous weapon generator is cleaned
		// up before it is replaced.
		randomGeneratorForRun = new Random(Seed);
		randomItemGenerator = new Random(Seed);
		randomPowerGenerator = new Random(Seed);
		randomSkillGenerator = new Random(Seed + 1);
		randomWeaponGenerator?.Cleanup();
		randomWeaponGenerator = new WeaponGeneratorState();
	}

	public void SetRunSpecialization(RunSpecialization spec)
	{
		this.specializationId = spec.SpecializationId;
	}

	public void SetDifficulty(Difficulty diff)
	{
		this.difficultyId = diff.DifficultyId;
	}

	public void AddCharacter(Character c)
	{
		// A null array is treated as empty and then copied into a list with the new character
		// appended. Each call therefore allocates a new array, and a repeated character is added
		// again.
		if(characters == null)
		{
			characters = new Character[0];
		}
		var tmpCharacterList = new List<Character>(Characters) {c};
		characters = tmpCharacterList.ToArray();
	}
}
