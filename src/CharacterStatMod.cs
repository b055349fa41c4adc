/// <summary>
/// Adds a fixed buff of one type to the weapon's character on Apply and removes it on Detach, with
/// this mod as the buff key; without a character, both do nothing.
/// </summary>
public class CharacterStatMod : IWeaponMod
{
	public float Value { get; }
	public BuffType WeaponBuff { get; }


	public CharacterStatMod(BuffType buffType, float valueAdjustment)
	{
		WeaponBuff = buffType;
		Value = valueAdjustment;
	}

	public void Apply(WeaponInstance weapon)
	{
		if (weapon.Character != null)
		{
			weapon.Character.BuffAccounting.AddBuff(this, (int)WeaponBuff, Value);
		}
	}

	public void Detach(WeaponInstance weapon)
	{
		if (weapon.Character != null)
		{
			weapon.Character.BuffAccounting.RemoveBuff(this, (int)WeaponBuff);
		}
	}
}
