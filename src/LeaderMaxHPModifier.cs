using UnityEngine;

public class LeaderMaxHPModifier : AbstractCharacterBoostEffect
{
	public override string Description
	{
		get
		{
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
		float value = (float)(maxHealth - stats.CurrentHealth);
		buffAccounting.AddBuff(this, 14, (float)this.amount);
		int maxHealth2 = stats.MaxHealth;
		value = ((maxHealth2 >= maxHealth) ? value : ((float)(maxHealth2 - stats.CurrentHealth)));
		float currentHealth = (float)maxHealth2 - value;
		stats.SetCurrentHealth(currentHealth);
	}

	public override void DisableBoostForCharacter(CharacterBehaviour character)
	{
		IBuffAccounting buffAccounting = character.BuffAccounting;
		CharacterStats stats = character.Character.Stats;
		int maxHealth = stats.MaxHealth;
		float value = (float)(maxHealth - stats.CurrentHealth);
		buffAccounting.RemoveBuff(this, 14);
		int maxHealth2 = stats.MaxHealth;
		value = ((maxHealth2 >= maxHealth) ? value : ((float)(maxHealth2 - stats.CurrentHealth)));
		stats.SetCurrentHealth((float)maxHealth2 - value);
	}

	[SerializeField]
	private int amount;

	[SerializeField]
	private string description;
}
