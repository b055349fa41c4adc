/*
 * Leader buff that raises a character's maximum health by a fixed amount through the character's
 * buff accounting, and removes that bonus again when disabled. Both paths read the health before
 * and after the change. When the maximum grows, the missing health is kept, so the extra points
 * are also added to current health. When it shrinks, current health is passed back unchanged.
 */
using UnityEngine;

public class LeaderMaxHPModifier : AbstractCharacterBoostEffect
{
	public override string Description
	{
		get
		{
			// The configured amount is the only argument placed into the localized description.
			return string.Format(Loca.Get(this.description), new object[]
			{
				this.amount
			});
		}
	}

	public override void ActivateBoostForCharacter(CharacterBehaviour character)
	{
		IBuffAccounting buffAccounting = character.BuffAccounting;
		CharacterStats stats = character.Character.Stats;
		int maxHealth = stats.MaxHealth;
		float missingHealth = maxHealth - stats.CurrentHealth;
		buffAccounting.AddBuff(this, BuffType.AbsoluteMaxHealth, this.amount);
		int newMaxHealth = stats.MaxHealth;
		// Example: max 100, current 80, amount 20 gives missing 20 and new max 120, so health is
		// set to 100. If max drops from 120 to 100 with current 110, missing becomes -10 and 110
		// is passed back unchanged.
		missingHealth = ((newMaxHealth >= maxHealth) ? missingHealth : (newMaxHealth - stats.CurrentHealth));
		stats.SetCurrentHealth(newMaxHealth - missingHealth);
	}

	public override void DisableBoostForCharacter(CharacterBehaviour character)
	{
		IBuffAccounting buffAccounting = character.BuffAccounting;
		CharacterStats stats = character.Character.Stats;
		int maxHealth = stats.MaxHealth;
		float missingHealth = maxHealth - stats.CurrentHealth;
		buffAccounting.RemoveBuff(this, BuffType.AbsoluteMaxHealth);
		int newMaxHealth = stats.MaxHealth;
		missingHealth = ((newMaxHealth >= maxHealth) ? missingHealth : (newMaxHealth - stats.CurrentHealth));
		stats.SetCurrentHealth(newMaxHealth - missingHealth);
	}

	[SerializeField]
	private int amount;

	[SerializeField]
	private string description;
}
