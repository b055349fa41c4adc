using System;
using Xunit;

public class BuffIdTests
{
    // Each pair: the name a buff is written under, and a name it is read back under elsewhere.
    static readonly (object written, object read)[] Pairs =
    {
        (1, BuffType.Speed), // AbstractForcedGroupingHandler -> CharacterBehaviour
        (Buff.CommonStats.MovementSpeed, BuffType.SpeedFactor),
        (Stat.Speed, BuffType.Speed),
        (BuffTypes.Frozen, BuffType.SpeedFactor),
        (BuffType.DisableSlow, BuffType.SpeedFactor),
        (BuffType.KnockBackFactor, BuffType.Speed),
        (BuffType.MovementSpeedPercentModifier, BuffType.Speed),
        (BuffType.Damage, Buff.IncreasedWeaponDamage),
        (CharacterBuffs.DAMAGE, Buff.IncreasedWeaponDamage),
        (StatType.AllDamage, BuffType.Damage),
        (BuffType.WeaponDamage, Buff.IncreasedWeaponDamage),
        (BuffType.AdditiveDamagePercentage, BuffType.DamageFactorSum),
        (BuffType.DamageFactor, Buff.IncreasedWeaponDamage),
        (BuffType.DamageFactorSum, UnitBuffFilter.DamageMultiplier),
        (BuffType.DamageFactorSum, BuffType.DroneDamage),
        (3, BuffType.NoCostChanceSum), // Usable
        (BuffType.DamageRecieveMuliplier, BuffType.VulnerabilitySum),
        (BuffType.DamageTakenFactor, BuffType.BonusRecievedDamagePercentage),
        (BuffType.MeleeDamageFactorSum, BuffType.MeleeDamageModifier),
        (BuffType.RangedDamageFactorSum, BuffType.RangedDamageModifier),
        (7, BuffType.ReloadTimeDecreaseSum), // WeaponInstance reads the character's 7
        (8, BuffType.Invincible), // Lifeguard, SecondDayTutorial, TutorialInvincibility
        (BuffTypes.Invincibility, BuffType.Invincible),
        (BuffType.Untargetable, 8),
        (BuffType.MeleeStats, 8),
        (StatType.IMMORTAL, BuffType.InvincibilityActivationFlag),
        (BuffType.CRIT, Buff.CritModifier),
        (Buff.CritIncrease, BuffType.CritFactor),
        (BonusBuffs.AttackBonus, BuffType.AttackSpeed),
        (BuffType.AttackSpeedFactor, UnitBuffFilter.AttackSpeedBoost),
        (BuffType.Dodge, BuffType.DodgeChance),
        (BuffType.BlockChanceSum, BuffType.DodgeChance),
        (BuffType.PerceptionSum, Buff.Perception),
        (BuffType.HealEffectivenessSum, Buff.IncreasedHealthRecovery),
        (14, Buff.MaxHealth), // LeaderMaxHPModifier -> CharacterStats
        (BuffType.AdditiveMaxHealth, Buff.Health),
        (BuffType.AOE, BuffType.FireVulnerability),
        (BuffType.SelfDamageFactor, BuffType.DamageReduction),
        (BuffType.Poison, BuffType.PoisonVulnerability),
        (BuffType.MeleeSpeedFactor, BonusBuffs.MeleeAttackSpeedBonusPercent),
        (BuffType.RangedSpeedFactor, BonusBuffs.RangeAttackSpeedBonusPercent),
        // Upgrade-cost provider's accounting.
        (ItemPropertyBuffs.Upgrade_Cost, BuffType.UpgradeCosts),
        (0, ItemPropertyBuffs.Upgrade_Cost), // ReduceUpgradePrices
        // Weapon accounting.
        (10, WeaponBuffs.AddBullets), // ShotgunBullet
        (WeaponBuffs.AddBullets, WeaponStatBuffUtilities.BulletAmountMultiplierBuff),
        (8, WeaponStatBuffUtilities.ExplosionRadiusMultiplierBuff), // Rocket
        (15, BuffType.AttackRadiusStartSum), // MeleeAttackRepresentation
        (BuffType.WeaponPenetrate, Buff.Pierce),
        (WeaponBuffs.CritModifier, Buff.CritModifier),
        (WeaponBuffs.GainPowerFromCrit, Buff.GainPowerFromCrit),
        (WeaponBuffs.ExtraDamageAgainstWeakTarget, Buff.ExtraDamageAgainstWeakTarget),
        (WeaponBuffs.FireDamageCloseRange, Buff.FireDamageCloseRange),
        (WeaponBuffs.NoAmmoReduction, ItemPropertyBuffs.No_Ammo_Reduction),
    };

    [Fact]
    public void BuffAddedUnderOneNameIsReadBackUnderItsOtherNames()
    {
        var provider = new object();
        foreach (var (written, read) in Pairs)
        {
            IBuffAccounting buffs = new BuffAccounting();
            if (written is Enum w) buffs.AddBuff(provider, w, 0.5f); else buffs.AddBuff(provider, (int)written, 0.5f);

            var sum = read is Enum r ? buffs.ReadBuffSum(r) : buffs.ReadBuffSum((int)read);
            var product = read is Enum r2 ? buffs.ReadBuffProduct(r2) : buffs.ReadBuffProduct((int)read);
            Assert.True(sum == 0.5f && product == 0.5f, $"{written} written, {read} read back {sum}");
        }
    }
}
