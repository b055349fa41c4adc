/*
 * Asset that rolls map missions. GenerateMission returns null unless the day, progress and
 * optional availability gates pass. It then picks threat, loot and size either from pools that
 * depend on progress or, on a rare roll, as insane threat with extraordinary loot. It adds an
 * optional modifier event and a random picture. Draws from the caller's random happen in a fixed
 * order, so reordering them changes every later result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class MapMissionGenerator : ScriptableObject, IMissionGenerator
{
	/// <summary>
	/// A total tile count paired with each of its divisors that can be used as a map width.
	/// </summary>
	public struct TileAmountWithNumbers
	{
		public int tilesAmount;

		public int[] possibleNumbers;
	}

	[SerializeField]
	private float rareChance = 0.01f;

	[SerializeField]
	private AbstractMissionAdjuster beforeStartModifier;

	[SerializeField]
	private AbstractAvailabilityChecker availabilityChecker;

	[SerializeField]
	private GameEventProgression gameEventProgression;

	[SerializeField]
	private MapLootNiveu minLootNiveu;

	[SerializeField]
	private MapLootNiveu maxLootNiveu;

	[SerializeField]
	private MapThreatLevel minThreatLevel;

	[SerializeField]
	private MapThreatLevel maxThreatLevel;

	[SerializeField]
	private string missionId;

	[SerializeField]
	private string nameKey;

	[SerializeField]
	private Sprite[] potentialPictures;

	[SerializeField]
	private float progressAvailableFrom;

	[SerializeField]
	private int dayAvailableFrom;

	[SerializeField]
	private FirstPassTile tileToInject;

	[SerializeField]
	private MapSize[] unsupportedMapSizes;

	[SerializeField]
	private LootLevelProgression lootLevelProgression;

	private bool isRareMission;

	public string MissionId => missionId;

	public int DayAvailableFrom => dayAvailableFrom;

	public IMission GenerateMission(Random random, int day, float progress, IMission[] chosenMissions)
	{
		if (day < DayAvailableFrom)
		{
			return null;
		}
		if (progress < progressAvailableFrom)
		{
			return null;
		}
		if (availabilityChecker != null && !availabilityChecker.IsAvailable)
		{
			return null;
		}
		// The field is reset on each call before the rare roll, which passes when NextDouble is at
		// most rareChance.
		isRareMission = false;
		if (random.NextDouble() <= rareChance)
		{
			isRareMission = true;
		}
		MissionMapSettings mapSettings;
		int mapSeed = random.Next(0, int.MaxValue);
		if (isRareMission)
		{
			// Rare maps cast a draw between 3 and 5 to MapSize, so they skip the progress-based
			// size pool.
			MapSize size = (MapSize)random.Next(3, 5);
			Vector2Int sizeVector = RandomMapVector(size, mapSeed);
			mapSettings = new MissionMapSettings
			{
				threatLevel = MapThreatLevel.INSANE,
				lootNiveu = MapLootNiveu.EXTRAORDINARY,
				size = size,
				sizeVector = sizeVector,
				seed = mapSeed,
				isRare = isRareMission
			};
		}
		else
		{
			// Common maps draw threat, loot and size each from its own pool; a value that appears
			// more than once in a pool is more likely to be drawn.
			MapThreatLevel[] threatLevels = AvailableDifficultiesInProgress(progress);
			MapThreatLevel threatLevel = threatLevels[random.Next(0, threatLevels.Length)];
			MapLootNiveu[] lootNiveus = availableLootNiveusForProgress(progress);
			MapLootNiveu lootNiveu = lootNiveus[random.Next(0, lootNiveus.Length)];
			MapSize[] mapSizes = availableMapSizesInProgress(progress);
			MapSize mapSize = mapSizes[random.Next(0, mapSizes.Length)];
			Vector2Int mapSizeVector = RandomMapVector(mapSize, mapSeed);
			mapSettings = new MissionMapSettings
			{
				threatLevel = threatLevel,
				lootNiveu = lootNiveu,
				size = mapSize,
				sizeVector = mapSizeVector,
				seed = mapSeed,
				isRare = isRareMission
			};
		}
		// Candidate events are filtered by the chosen map's width and height.
		AbstractGameEvent abstractEvent = pickModifierEvent(random, progress, mapSettings.sizeVector);
		int pictureIndex = random.Next(0, potentialPictures.Length);
		return GenerateMission(mapSettings, pictureIndex, abstractEvent);
	}

	/// <summary>
	/// Uses its own generator seeded with the map seed, so the same seed and size always give the
	/// same dimensions without using the caller's draws. Sizes without a case keep 3 to 7 tiles
	/// with minimum dimension 1. Example for SMALL: counts 9 to 16 with minimum 2; a count of 12
	/// allows widths 2, 3, 4 or 6, and width 4 gives a 4 by 3 map.
	/// </summary>
	public Vector2Int RandomMapVector(MapSize size, int seed)
	{
		Random random = new Random(seed);
		int minTileAmount = 3;
		int maxTileAmount = 7;
		int mindimension = 1;
		switch (size)
		{
		case MapSize.SMALL:
			minTileAmount = 9;
			maxTileAmount = 16;
			mindimension = 2;
			break;
		case MapSize.NORMAL:
			minTileAmount = 18;
			maxTileAmount = 24;
			mindimension = 3;
			break;
		case MapSize.BIG:
			minTileAmount = 28;
			maxTileAmount = 34;
			mindimension = 3;
			break;
		case MapSize.BIGGEST:
			minTileAmount = 40;
			maxTileAmount = 50;
			mindimension = 4;
			break;
		}
		List<int> tileAmounts = new List<int>();
		for (int i = minTileAmount; i <= maxTileAmount; i++)
		{
			tileAmounts.Add(i);
		}
		TileAmountWithNumbers[] combinations = calculatePossibleCombinations(tileAmounts.ToArray(), mindimension);
		TileAmountWithNumbers tileAmountWithNumbers = combinations[random.Next(0, combinations.Length)];
		int[] possibleNumbers = tileAmountWithNumbers.possibleNumbers;
		int sizeX = possibleNumbers[random.Next(0, possibleNumbers.Length)];
		// The division is exact because the width is a divisor of the tile count.
		int sizeY = tileAmountWithNumbers.tilesAmount / sizeX;
		return new Vector2Int(sizeX, sizeY);
	}

	/// <summary>
	/// Keeps only counts that have a divisor between mindimension and count divided by
	/// mindimension, which keeps both sides at least mindimension. With minimum 2, primes such as
	/// 11 and 13 are dropped.
	/// </summary>
	private TileAmountWithNumbers[] calculatePossibleCombinations(int[] possibleTileAmounts, int mindimension)
	{
		List<TileAmountWithNumbers> combinations = new List<TileAmountWithNumbers>();
		int[] tileAmounts = possibleTileAmounts;
		for (int i = 0; i < tileAmounts.Length; i++)
		{
			int t = tileAmounts[i];
			List<int> candidateDivisors = new List<int>();
			for (int j = mindimension; j <= t / mindimension; j++)
			{
				candidateDivisors.Add(j);
			}
			int[] divisors = (from n in candidateDivisors
				where t % n == 0
				select n).ToArray();
			if (divisors.Length != 0)
			{
				TileAmountWithNumbers item = new TileAmountWithNumbers
				{
					tilesAmount = t,
					possibleNumbers = divisors
				};
				combinations.Add(item);
			}
		}
		return combinations.ToArray();
	}

	/// <summary>
	/// pictureIndex must be a valid index into potentialPictures.
	/// </summary>
	public IMission GenerateMission(MissionMapSettings mapSettings, int pictureIndex, AbstractGameEvent pickedModifierEvent)
	{
		return new MapMission(nameKey, mapSettings, potentialPictures[pictureIndex], pickedModifierEvent, MissionId, beforeStartModifier, tileToInject);
	}

	/// <summary>
	/// Returns null when no progression asset is set or the roll fails. With EventProbability 0.3,
	/// a NextDouble of 0.25 picks an event for this progress and map size.
	/// </summary>
	private AbstractGameEvent pickModifierEvent(Random random, float progress, Vector2Int size)
	{
		if (gameEventProgression == null)
		{
			return null;
		}
		if (random.NextDouble() >= gameEventProgression.EventProbability)
		{
			return null;
		}
		AbstractGameEvent[] availableEvents = gameEventProgression.AvailableEvents(progress, size.x, size.y);
		return availableEvents[random.Next(0, availableEvents.Length)];
	}

	/// <summary>
	/// The pool is built around Lerp(min, max, progress) with offsets -1, -0.2, 0, +1 and +2, each
	/// truncated to an integer, then deduplicated and limited to the range. Example: min 0, max 4
	/// and progress 0.5 give centre 2 and candidates 1, 1, 2, 3, 4. A progress of exactly 0 yields
	/// only the minimum.
	/// </summary>
	public MapThreatLevel[] AvailableDifficultiesInProgress(float progress)
	{
		if (progress == 0f)
		{
			return new MapThreatLevel[1] { minThreatLevel };
		}
		int maxLevel = (int)maxThreatLevel;
		int minLevel = (int)minThreatLevel;
		HashSet<int> levels = new HashSet<int>();
		float centerLevel = Mathf.Lerp(minLevel, maxLevel, progress);
		levels.Add((int)centerLevel);
		levels.Add((int)(centerLevel - 1f));
		levels.Add((int)(centerLevel - 0.2f));
		levels.Add((int)(centerLevel + 1f));
		levels.Add((int)(centerLevel + 2f));
		return (from i in levels
			where i <= maxLevel && i >= minLevel
			select i).Cast<MapThreatLevel>().ToArray();
	}

	/// <summary>
	/// Normal and small are always included, big above 0.2 progress, and smallest and biggest above
	/// 0.5; unsupported sizes are then removed.
	/// </summary>
	private MapSize[] availableMapSizesInProgress(float progress)
	{
		List<MapSize> sizes = new List<MapSize>
		{
			MapSize.NORMAL,
			MapSize.SMALL
		};
		if (progress > 0.2f)
		{
			sizes.Add(MapSize.BIG);
		}
		if (progress > 0.5f)
		{
			sizes.Add(MapSize.SMALLEST);
			sizes.Add(MapSize.BIGGEST);
		}
		return sizes.Except(unsupportedMapSizes).ToArray();
	}

	/// <summary>
	/// Adds each loot level once per unit of its weight, then keeps the levels inside the
	/// configured min and max. Weights 3 and 1 make the first level three times as likely.
	/// </summary>
	private MapLootNiveu[] availableLootNiveusForProgress(float progress)
	{
		LootLevelWeightForProgression weightedLootLevels = lootLevelProgression.GetWeightedLootLevels(progress);
		List<int> lootLevels = new List<int>();
		foreach (WeightedLootLevel weightedLootLevel in weightedLootLevels.weightedLootLevels)
		{
			for (int i = 0; i < weightedLootLevel.Weight; i++)
			{
				lootLevels.Add((int)weightedLootLevel.lootlevel);
			}
		}
		int maxLevel = (int)maxLootNiveu;
		int minLevel = (int)minLootNiveu;
		return (from i in lootLevels
			where i <= maxLevel && i >= minLevel
			select i).Cast<MapLootNiveu>().ToArray();
	}
}
