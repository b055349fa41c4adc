using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class MapMissionGenerator : ScriptableObject, IMissionGenerator
{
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
		isRareMission = false;
		if (random.NextDouble() <= (double)rareChance)
		{
			isRareMission = true;
		}
		MissionMapSettings mapSettings;
		int next = random.Next(0, int.MaxValue);
		if (isRareMission)
		{
			MapSize size = (MapSize)random.Next(3, 5);
			Vector2Int sizeVector = RandomMapVector(size, next);
			mapSettings = new MissionMapSettings
			{
				threatLevel = MapThreatLevel.INSANE,
				lootNiveu = MapLootNiveu.EXTRAORDINARY,
				size = size,
				sizeVector = sizeVector,
				seed = next,
				isRare = isRareMission
			};
		}
		else
		{
			MapThreatLevel[] array = AvailableDifficultiesInProgress(progress);
			MapThreatLevel threatLevel = array[random.Next(0, array.Length)];
			MapLootNiveu[] array2 = availableLootNiveusForProgress(progress);
			MapLootNiveu lootNiveu = array2[random.Next(0, array2.Length)];
			MapSize[] array3 = availableMapSizesInProgress(progress);
			MapSize size2 = array3[random.Next(0, array3.Length)];
			Vector2Int sizeVector2 = RandomMapVector(size2, next);
			mapSettings = new MissionMapSettings
			{
				threatLevel = threatLevel,
				lootNiveu = lootNiveu,
				size = size2,
				sizeVector = sizeVector2,
				seed = next,
				isRare = isRareMission
			};
		}
		AbstractGameEvent abstractEvent = pickModifierEvent(random, progress, mapSettings.sizeVector);
		int pictureIndex = random.Next(0, potentialPictures.Length);
		return GenerateMission(mapSettings, pictureIndex, abstractEvent);
	}

	public Vector2Int RandomMapVector(MapSize size, int seed)
	{
		Random random = new Random(seed);
		int num = 3;
		int num2 = 7;
		int mindimension = 1;
		switch (size)
		{
		case MapSize.SMALL:
			num = 9;
			num2 = 16;
			mindimension = 2;
			break;
		case MapSize.NORMAL:
			num = 18;
			num2 = 24;
			mindimension = 3;
			break;
		case MapSize.BIG:
			num = 28;
			num2 = 34;
			mindimension = 3;
			break;
		case MapSize.BIGGEST:
			num = 40;
			num2 = 50;
			mindimension = 4;
			break;
		}
		List<int> list = new List<int>();
		for (int i = num; i <= num2; i++)
		{
			list.Add(i);
		}
		TileAmountWithNumbers[] array = calculatePossibleCombinations(list.ToArray(), mindimension);
		TileAmountWithNumbers tileAmountWithNumbers = array[random.Next(0, array.Length)];
		int[] possibleNumbers = tileAmountWithNumbers.possibleNumbers;
		int num3 = possibleNumbers[random.Next(0, possibleNumbers.Length)];
		int num4 = tileAmountWithNumbers.tilesAmount / num3;
		return new Vector2Int(num3, num4);
	}

	private TileAmountWithNumbers[] calculatePossibleCombinations(int[] possibleTileAmounts, int mindimension)
	{
		List<TileAmountWithNumbers> list = new List<TileAmountWithNumbers>();
		int[] array = possibleTileAmounts;
		for (int i = 0; i < array.Length; i++)
		{
			int t = array[i];
			List<int> list2 = new List<int>();
			for (int j = mindimension; j <= t / mindimension; j++)
			{
				list2.Add(j);
			}
			int[] array2 = (from n in list2
				where t % n == 0
				select n).ToArray();
			if (array2.Length != 0)
			{
				TileAmountWithNumbers item = new TileAmountWithNumbers
				{
					tilesAmount = t,
					possibleNumbers = array2
				};
				list.Add(item);
			}
		}
		return list.ToArray();
	}

	public IMission GenerateMission(MissionMapSettings mapSettings, int pictureIndex, AbstractGameEvent pickedModifierEvent)
	{
		return new MapMission(nameKey, mapSettings, potentialPictures[pictureIndex], pickedModifierEvent, MissionId, beforeStartModifier, tileToInject);
	}

	private AbstractGameEvent pickModifierEvent(Random random, float progress, Vector2Int size)
	{
		if (gameEventProgression == null)
		{
			return null;
		}
		if (random.NextDouble() >= (double)gameEventProgression.EventProbability)
		{
			return null;
		}
		AbstractGameEvent[] array = gameEventProgression.AvailableEvents(progress, size.x, size.y);
		return array[random.Next(0, array.Length)];
	}

	public MapThreatLevel[] AvailableDifficultiesInProgress(float progress)
	{
		if (progress == 0f)
		{
			return new MapThreatLevel[1] { minThreatLevel };
		}
		int num = (int)maxThreatLevel;
		int num2 = (int)minThreatLevel;
		HashSet<int> hashSet = new HashSet<int>();
		float num3 = Mathf.Lerp(num2, num, progress);
		hashSet.Add((int)num3);
		hashSet.Add((int)(num3 - 1f));
		hashSet.Add((int)(num3 - 0.2f));
		hashSet.Add((int)(num3 + 1f));
		hashSet.Add((int)(num3 + 2f));
		return (from i in hashSet
			where i <= num && i >= num2
			select i).Cast<MapThreatLevel>().ToArray();
	}

	private MapSize[] availableMapSizesInProgress(float progress)
	{
		List<MapSize> list = new List<MapSize>
		{
			MapSize.NORMAL,
			MapSize.SMALL
		};
		if (progress > 0.2f)
		{
			list.Add(MapSize.BIG);
		}
		if (progress > 0.5f)
		{
			list.Add(MapSize.SMALLEST);
			list.Add(MapSize.BIGGEST);
		}
		return list.Except(unsupportedMapSizes).ToArray();
	}

	private MapLootNiveu[] availableLootNiveusForProgress(float progress)
	{
		LootLevelWeightForProgression weightedLootLevels = lootLevelProgression.GetWeightedLootLevels(progress);
		List<int> list = new List<int>();
		foreach (WeightedLootLevel weightedLootLevel in weightedLootLevels.weightedLootLevels)
		{
			for (int i = 0; i < weightedLootLevel.Weight; i++)
			{
				list.Add((int)weightedLootLevel.lootlevel);
			}
		}
		int num = (int)maxLootNiveu;
		int num2 = (int)minLootNiveu;
		return (from i in list
			where i <= num && i >= num2
			select i).Cast<MapLootNiveu>().ToArray();
	}
}
