/*
 * Lets the parent character survive one lethal hit. A BeforeDamage handler catches damage that
 * would take health to zero or below, sets health to 1, applies untargetable, damage, damage-taken
 * and poison buffs, and schedules a forced death. The cheatedDeath flag is never reset, so this
 * happens once per component.
 */
using DG.Tweening;
using UnityEngine;

public class StayAliveLonger : MonoBehaviour
{
	private CharacterBehaviour myChar;
	private bool cheatedDeath;
	private Tween deathTween;
	
	private void Start()
	{
		myChar = GetComponentInParent<CharacterBehaviour>();
	
		myChar.BeforeDamage += onDeath;
	}
	
	private void OnDestroy()
	{
		if (deathTween != null && deathTween.IsActive())
		{
			deathTween.Kill();
		}
		if (myChar != null)
		{
			myChar.BeforeDamage -= onDeath;
		}
	}
	
	private void onDeath(IDamagable arg1, Damage arg2)
	{
		
		if (myChar.Character.Stats.CurrentHealth <= arg2.damage)
		{
			if (!cheatedDeath) 
			{
				myChar.Character.Stats.SetCurrentHealth(1);
				myChar.BuffAccounting.AddBuff(this, (int) BuffType.Untargetable, 1);
				myChar.BuffAccounting.AddBuff(this, (int) BuffType.DamageFactor, 2);
				myChar.BuffAccounting.AddBuff(this, (int) BuffType.DamageTakenFactor, 2);
				myChar.BuffAccounting.AddBuff(this, (int) BuffType.Poison, 2);
				cheatedDeath = true;
				// Level 3 gives a 15 second delay, and the false argument makes DOTween follow the
				// game's time scale.
				var delay = myChar.Character.Stats.Level * 5;
				deathTween = DOVirtual.DelayedCall(delay, () => 
				{
					KillSelf();
				}, false);
			}
		}
	}

	private void KillSelf()
	{
		myChar.BuffAccounting.RemoveBuff(this, (int)BuffType.Untargetable);
		myChar.DealDamage(new Damage
		{
			damage = 999,
			damageType = DamageType.Unblockable,
			dealer = myChar
		});
	}
}
