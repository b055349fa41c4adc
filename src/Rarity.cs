/*
 * Asset describing one item rarity: display data (name, color, icon, index), three prices, enemy
 * reward points, a weapon worth multiplier and a relative roll chance. LootNiveuModifiedChance
 * scales that chance by an optional adjustment for each loot level, so a level can raise or lower
 * how often this rarity comes up.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Item Rarity")]
public class Rarity : ScriptableObject
{
	public float BasePrice
	{
		get
		{
			return this.basePrice;
		}
	}

	public float ThreatPrice
	{
		get
		{
			return this.threatPrice;
		}
	}

	public float FoodPrice
	{
		get
		{
			return this.foodPrice;
		}
	}

	public string Name
	{
		get
		{
			return this.rarityName;
		}
	}

	public int Index
	{
		get
		{
			return this.index;
		}
	}

	public Color Color
	{
		get
		{
			return this.rarityColor;
		}
	}

	public Sprite RarityIcon
	{
		get
		{
			return this.rarityIcon;
		}
	}

	public float RelativeChance
	{
		get
		{
			return this.relativeChance;
		}
	}

	/// <summary>
	/// Only the first matching adjustment is used, and the chance is multiplied by one plus it.
	/// Example: base 10 with 0.5 gives 15, and with -1 gives 0. With no match the base chance is
	/// returned.
	/// </summary>
	public float LootNiveuModifiedChance(MapLootNiveu lootNiveu)
	{
		float chance = this.relativeChance;
		foreach (Rarity.LootNiveuRelativeChanceAdjustment adjustment in this.lootNiveuAdjustments)
		{
			if (adjustment.lootNiveu == lootNiveu)
			{
				chance *= 1f + adjustment.relativeChanceAdjustment;
				break;
			}
		}
		return chance;
	}

	public int EnemyRewardPoints
	{
		get
		{
			return this.enemyRewardPoints;
		}
	}

	public float WeaponWorthMultiplier
	{
		get
		{
			return this.weaponWorthMultiplier;
		}
	}

	[SerializeField]
	private int index;

	[SerializeField]
	private int enemyRewardPoints;

	[SerializeField]
	private Color rarityColor;

	[SerializeField]
	private Sprite rarityIcon;

	[SerializeField]
	private string rarityName;

	[SerializeField]
	private float relativeChance;

	[SerializeField]
	private Rarity.LootNiveuRelativeChanceAdjustment[] lootNiveuAdjustments;

	[SerializeField]
	private float basePrice;

	[SerializeField]
	private float threatPrice;

	[SerializeField]
	private float foodPrice;

	/// <summary>
	/// New assets start at 1.
	/// </summary>
	[SerializeField]
	private float weaponWorthMultiplier = 1f;

	/// <summary>
	/// The adjustment is a fraction of the base chance, so 0.25 means 25 percent more.
	/// </summary>
	[Serializable]
	public struct LootNiveuRelativeChanceAdjustment
	{
		public MapLootNiveu lootNiveu;

		public float relativeChanceAdjustment;
	}
}
