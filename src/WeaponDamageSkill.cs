/*
 * Grants a WeaponDamage buff of 0.05 plus 0.05 per level, so level 2 gives 0.15. UpdateValues
 * removes this skill's entry before adding the recomputed one, so the bonus is replaced rather
 * than stacked.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Skills/WeaponDamage")]
public class WeaponDamageSkill : AbstractCharacterSkill {
	public override void EnableSkill(CharacterBehaviour character) {
		character.BuffAccounting.AddBuff(this, (int)BuffType.WeaponDamage, 0.05f+(0.05f * (character.Character.Stats.Level)));
	}

	public override void UpdateValues(CharacterBehaviour character) {
		character.BuffAccounting.RemoveBuff(this, (int)BuffType.WeaponDamage);
		character.BuffAccounting.AddBuff(this, (int)BuffType.WeaponDamage, 0.05f+(0.05f * (character.Character.Stats.Level)));
	}
}
