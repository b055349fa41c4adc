/*
 * Runtime weapon that turns a weapon type's base stats into effective stats and runs attacks.
 * Stats combine the level, this weapon's own BuffAccounting (which mods write into) and, for
 * attack speed and reload, the owning character's buffs. Equip, Dequip and
 * AssignOnlyCharacterStats each detach the current mods, change the character and reassign Mods,
 * which re-applies the mods only while a character is set. Ranged attacks spend clip ammo, and an
 * empty clip is marked -1 until the reload time passes and a later ranged attack refills it.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class WeaponInstance : ICharacterPickup, IWeaponStats
{
    private int _currentAmmoInClip;
    private IWeaponMod[] _mods;
    private bool appliedMods;
    private AttackExecuter attackExecuter;

    private float lastAttackTime;
    private float reloadStartTime;

    private int lastAttackFrame;

    public WeaponTypeSpecification WeaponType { get; set; }
    public CharacterBehaviour Character { get; private set; }

    public BuffAccounting BuffAccounting { get; } = new BuffAccounting();

    private bool NextAttackPossible
    {
        get
        {
            // Example: at 4 attacks per second, an attack is allowed 0.25 s after the last one. At
            // 0 attacks per second, the float division gives infinity and no attack is ever
            // allowed.
            return Time.time - this.lastAttackTime >= 1/AttacksPerSeconds;
        }
    }

    private bool ReloadFinished
    {
        get
        {
            return Time.time - reloadStartTime > ReloadDuration;
        }
    }

    public event Action IsReloading;
    public event Action AmmoChanged;

    public void AssignOnlyCharacterStats(CharacterBehaviour character)
    {
        this.detachMods();

        this.Character = character;
        refreshMods();
    }

    public void UnassignCharacterStats(CharacterBehaviour character)
    {
        this.AssignOnlyCharacterStats(null);
    }

    public int Level
    {
        get;
        set;
    }

    public WeaponAttackType AttackType
    {
        get
        {
            return WeaponType.WeaponInformation.BaseStats.AttackType;
        }
    }
    
    public int CurrentAmmoInClip
    {
        get
        {
            return _currentAmmoInClip;
        }
        set
        {
            this._currentAmmoInClip = value;

            // Only the upper bound is clamped, so the -1 reload marker can be stored. AmmoChanged
            // fires on every assignment, including that marker.
            if(_currentAmmoInClip > AmmoInClip)
            {
                _currentAmmoInClip = (int)AmmoInClip;
            }

            AmmoChanged?.Invoke();

        }
    }

    public IWeaponMod[] Mods
    {
        get { return this._mods; }
        set
        {
            // Old mods are detached before the array is replaced, so their buffs and event
            // subscriptions don't outlive them.
            this.detachMods();

            this._mods = value;
            updateStats();
        }
    }

    public float AverageDamagePerSecond
    {
        get
        {
            // Clip size is floored at 1 so that a zero clip still gives a finite rate. Example:
            // damage 10, clip 6, 2 attacks per second and a 3 s reload give 60 / (3 + 3) = 10.
            float ammoinCip = Mathf.Clamp(this.AmmoInClip, 1, int.MaxValue) ;
            return Damage * ammoinCip / (ammoinCip/AttacksPerSeconds + ReloadDuration);
        }
    }

    public Sprite Icon
    {
        get { return WeaponType.WeaponInformation.WeaponIcon; }
    }

    public void Equip(CharacterBehaviour character)
    {
        detachMods();
        this.Character = character;


        if(this.Character != null)
        {
            // Registers this instance as the character's equipped weapon, which PushEffectMod
            // checks before pushing.
            this.Character.Character.Stats.WeaponItemSlot = this;
        }

        this.CurrentAmmoInClip = (int)AmmoInClip;

        if(this.Character != null)
        {
            this.AttackExecuter = this.Character.GetComponent<AttackExecuter>();
        }
        
        refreshMods();
    }

    public void Dequip()
    {
        Equip(null);
    }
    
    private void refreshMods()
    {
        // Reassigning the same array runs the setter, which detaches the mods and re-applies them
        // for the current character.
        this.Mods = Mods;
    }

    public float Damage
    {
        get
        {
            // Each level adds 10%, or 20% when BulletSpeed is 0, and then damage buffs multiply
            // the result. Example: base 10, level 3, BulletSpeed 0 and a 0.25 damage buff give 10
            // × 1.6 × 1.25 = 20.
            return WeaponType.WeaponInformation.BaseStats.Damage * (1 + 0.1f * Level * (WeaponType.WeaponInformation.BaseStats.BulletSpeed == 0 ? 2 : 1)) * (1 + this.BuffAccounting.ReadBuffSum(WeaponBuffs.Damage));
        }
    }

    public float Range
    {
        get
        {
            return WeaponType.WeaponInformation.BaseStats.Range * (1 + this.BuffAccounting.ReadBuffSum(WeaponBuffs.Range));
        }
    }

    public float AttacksPerSeconds
    {
        get
        {
            float characterAttackSpeedBonus = 0;
            float attackSpeedPercent = 0f;

            bool hasCharacter = this.Character != null;

            if(hasCharacter)
            {
                characterAttackSpeedBonus = Character.BuffAccounting.ReadBuffSum((int)BonusBuffs.AttackBonus);
            }

            if (hasCharacter)
            {
                // Here a BulletSpeed above 1 selects the ranged bonus, while Damage treats only a
                // BulletSpeed of exactly 0 as the doubled-level case.
                if(WeaponType.WeaponInformation.BaseStats.BulletSpeed > 1)
                {   
                    attackSpeedPercent += Character.BuffAccounting.ReadBuffSum((int)BonusBuffs.RangeAttackSpeedBonusPercent);
                }
                else
                {
                    attackSpeedPercent += Character.BuffAccounting.ReadBuffSum((int)BonusBuffs.MeleeAttackSpeedBonusPercent);
                }
            }

            // All bonuses add into one multiplier. Example: base 2 with a 0.1 weapon buff, a 0.2
            // character bonus and a 0.2 percent bonus gives 2 × 1.5 = 3 attacks per second.
            return WeaponType.WeaponInformation.BaseStats.AttacksPerSeconds * (1 + this.BuffAccounting.ReadBuffSum(WeaponBuffs.AttackSpeed) + characterAttackSpeedBonus + attackSpeedPercent);
        }
    }

    public float AmmoInClip
    {
        get
        {
            return Mathf.Round(WeaponType.WeaponInformation.BaseStats.AmmoInClip * (1 + BuffAccounting.ReadBuffSum(WeaponBuffs.AmmoInClip)));
        }
    }

    public float ReloadDuration
    {
        get
        {
            float percentReload = this.BuffAccounting.ReadBuffSum(WeaponBuffs.ReloadTime);
            float percentReload2 = this.Character == null ? 0 : this.Character.BuffAccounting.ReadBuffSum(BuffType.ReloadTimeDecreaseSum);


            // The two reductions multiply, and the result is floored at 0. Example: 2 s with
            // reductions of 0.25 and 0.5 gives 2 × 0.75 × 0.5 = 0.75 s.
            return Mathf.Max(0, WeaponType.WeaponInformation.BaseStats.ReloadDuration * (1 - percentReload) * (1 - percentReload2));
        }
    }

    public float BulletSpeed
    {
        get
        {
            return WeaponType.WeaponInformation.BaseStats.BulletSpeed;
        }
    }

    public float MeleeDamageDelay
    {
        get
        {
            return WeaponType.WeaponInformation.BaseStats.MeleeDamageDelay;
        }
    }

    public float Precision
    {
        get
        {

            return WeaponType.WeaponInformation.BaseStats.Precision * (1 + BuffAccounting.ReadBuffSum(WeaponBuffs.Precision));
        }
    }

    public AttackExecuter AttackExecuter
    {
        get
        {
            return this.attackExecuter;
        }
        set
        {
            this.attackExecuter = value;
        }
    }

    public event Action HasShot;
    public event Action<Vector2> HasHit;

    public void ExecuteMeleeAttack(Character attacker, Vector2 targetPosition, float damageFactor = 1)
    {
        if (!NextAttackPossible)
        {
            return;
        }


        // Strength acts as a percentage, so a Strength of 100 leaves the weapon damage unchanged.
        float damage = (Damage) * (attacker.Stats.Strength * 0.01f);

        Vector3 direction = (Vector3)targetPosition - Character.Position;

        // The hit point is placed at exactly Range from the character toward the target, however
        // near or far the target is.
        Vector3 runeKnightPos = Character.Position + direction.normalized * Range;

        lastAttackTime = Time.time;
        this.AttackExecuter.ExecuteMeleeAttack(runeKnightPos, this, damage * damageFactor);
        HasHit?.Invoke(runeKnightPos);
    }

    public void ExecuteRangedAttack(Character attacker, Vector2 target, float damageFactor, float precisionFactor)
    {
        float delay = 1 / AttacksPerSeconds;
        if (!NextAttackPossible)
        {
            return;
        }

        // When the previous shot was more than one frame ago, the timer is pulled forward to at
        // most 1.05 delays in the past, so an idle pause cannot bank shots and the loop below
        // fires one shot. During continuous fire the timer is left alone, so a frame longer than
        // the delay fires several shots, about 3 for a 0.1 s frame at 30 attacks per second.
        if(Time.frameCount > lastAttackFrame + 1)
        {
            this.lastAttackTime = Mathf.Max(this.lastAttackTime, Time.time - delay * 1.05f);
        }

        // Refills the clip once the -1 marker is set and the reload time has passed; while the
        // reload is still running, the ammo check below returns.
        checkReload();

        bool reduceAmmo = !this.BuffAccounting.HasBuff((int)ItemPropertyBuffs.No_Ammo_Reduction);

        int attackerPerception = attacker.Stats.Perception;

        // Perception and weapon precision are averaged and then scaled: 60 and 80 with a factor of
        // 1 give 70.
        float precision = precisionFactor * ((attackerPerception + Precision) / 2f);

        if(CurrentAmmoInClip <= 0)
        {
            return;
        }

        bool didShoot = false;

        while(NextAttackPossible)
        {   


            if (this.CurrentAmmoInClip <= 0)
            { 
                break;
            }

            float localDamage = this.Damage;
            this.AttackExecuter.ExecuteRangedAttack(this, target, localDamage * damageFactor, precision);

            if(reduceAmmo)
            {   
                this.CurrentAmmoInClip--;
            }

            // Advancing by one delay, rather than jumping to the current time, keeps the long-run
            // fire rate exact across frames.
            this.lastAttackTime += delay;
            didShoot = true;
        }

        if(didShoot)
        {
            this.HasShot?.Invoke();
            this.lastAttackFrame = Time.frameCount;
        }

        // Emptying the clip starts the reload clock and stores -1, which makes later calls return
        // early until checkReload refills the clip.
        if (this.CurrentAmmoInClip <= 0 && this.CurrentAmmoInClip != -1)
        {
            this.IsReloading?.Invoke();
            startReload();
            this.CurrentAmmoInClip = -1;
        }
    }

    private void detachMods()
    {
        // appliedMods stays false when no character was set, so mods that were never applied are
        // not detached.
        if(!appliedMods)
        {
            return;
        }

        if(this._mods == null)
        {
            return;
        }

        foreach(IWeaponMod mod in this._mods)
        {
            mod.Detach(this);
        }

        this.appliedMods = false;
    }

    private void updateStats()
    {
        if (this.Character == null)
        {
            return;
        }

        if (this._mods != null)
        {
            foreach (IWeaponMod mod in this._mods)
            {
                mod.Apply(this);
            }
        }
        
        this.appliedMods = true;
    }

    private void checkReload()
    {

        if (CurrentAmmoInClip == -1 && ReloadFinished)
        {
            InstantReload();
        }
    }

    public void InstantReload()
    {
        this.CurrentAmmoInClip = (int)this.AmmoInClip;
    }

    private void startReload()
    {
        this.reloadStartTime = Time.time;
    }
}
