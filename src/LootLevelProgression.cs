/*
 * Asset holding loot level weight sets, each tagged with the progression value it applies to.
 */
using System.Linq;
using UnityEngine;

public class LootLevelProgression : ScriptableObject
{
	[SerializeField]
	private LootLevelWeightForProgression[] weightsForProgression;

	public LootLevelWeightForProgression GetWeightedLootLevels(float progression)
	{
		// An exact float match wins; when there is none, FirstOrDefault yields the default value,
		// which the Equals check detects.
		LootLevelWeightForProgression lootLevelWeightForProgression = weightsForProgression.Where((LootLevelWeightForProgression t) => t.forProgression == progression).FirstOrDefault();
		if (lootLevelWeightForProgression.Equals(default(LootLevelWeightForProgression)))
		{
			// Falls back to the entry with the nearest forProgression: with entries at 0.3 and 0.6
			// and progression 0.4, the 0.3 entry is returned.
			return weightsForProgression.OrderBy((LootLevelWeightForProgression t) => Mathf.Abs(t.forProgression - progression)).FirstOrDefault();
		}
		return lootLevelWeightForProgression;
	}
}
