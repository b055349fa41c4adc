/*
 * Tracks buffs per numeric type, keyed by the object that provides them. Each provider has at most
 * one value per type, so a repeated add replaces the value rather than stacking it. Reads combine
 * all providers' values by sum or by product. The static Buff class maps the names used elsewhere
 * onto the BuffType and WeaponBuffs ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BuffAccounting : IBuffAccounting
{
    /// <summary>
    /// Inside BuffAccounting, the name Buff resolves to this nested class, not to the static id
    /// class further down.
    /// </summary>
    public class Buff
    {
        public int Type;
        public readonly Dictionary<object, float> ProviderDictionary = new Dictionary<object, float>();

        public Buff(int type)
        {
            Type = type;
        }
    }

    public event Action<int, float> BuffAdded;
    public event Action<int, float> BuffRemoved;

    readonly Dictionary<int, Buff> buffs = new Dictionary<int, Buff>();

    public void AddBuff(object buffProvider, int type, float value)
    {
        var buff = buffForType(type);

        // A provider re-adding the same type overwrites its earlier value; BuffAdded still fires
        // with the new value.
        if (!buff.ProviderDictionary.ContainsKey(buffProvider)) buff.ProviderDictionary.Add(buffProvider, value);
        else buff.ProviderDictionary[buffProvider] = value;

        BuffAdded?.Invoke(type, value);
    }

    public void RemoveBuff(object buffProvider, int type)
    {
        var buff = buffForType(type);
        // A provider that holds no value for this type reports 0, and BuffRemoved fires even then.
        buff.ProviderDictionary.TryGetValue(buffProvider, out var value);
        buff.ProviderDictionary.Remove(buffProvider);

        BuffRemoved?.Invoke(type, value);
    }

    public float ReadBuffSum(int type)
    {
        // Reading an unseen type creates an empty entry for it and returns 0.
        var values = buffForType(type).ProviderDictionary.Values;
        if (values.Count == 0) return 0f;
        return values.Sum();
    }

    public float ReadBuffProduct(int type, float defaultValue = 1)
    {
        var values = buffForType(type).ProviderDictionary.Values;
        var value = defaultValue;
        // Multiplies all provider values onto the default: values 1.2 and 0.5 with the default 1
        // give 0.6, and with no providers the default comes back unchanged.
        foreach (float buffValue in values)
        {
            value *= buffValue;
        }

        return value;
    }

    /// <summary>
    /// The enum overloads convert the enum to its integer value, so they share entries with the int
    /// overloads.
    /// </summary>
    public void AddBuff(object buffProvider, Enum type, float value) => AddBuff(buffProvider, Convert.ToInt32(type), value);

    public void RemoveBuff(object buffProvider, Enum type) => RemoveBuff(buffProvider, Convert.ToInt32(type));

    public float ReadBuffSum(Enum type) => ReadBuffSum(Convert.ToInt32(type));

    public float ReadBuffProduct(Enum type, float defaultValue = 1) => ReadBuffProduct(Convert.ToInt32(type), defaultValue);

    public bool HasBuff(int type)
    {
        // Unlike the read methods, this check does not create an entry for an unseen type.
        return buffs.TryGetValue(type, out var buff) && buff.ProviderDictionary.Count > 0;
    }

    public void ClearAll()
    {
        // Drops every type and provider without raising BuffRemoved.
        buffs.Clear();
    }

    Buff buffForType(int type)
    {
        if (buffs.TryGetValue(type, out var buff)) return buff;

        buff = new Buff(type);

        buffs.Add(type, buff);
        return buff;
    }
}

/// <summary>
/// Buff ids under the names the character, weapon and bullet code reads them by; each is the id
/// of a BuffType (character) or WeaponBuffs (weapon) kind.
/// </summary>
public static class Buff
{
    public const int IncreasedWeaponDamage = (int)BuffType.DamageFactorSum;
    public const int CritModifier = (int)BuffType.CritFactor;
    /// <summary>
    /// Same id as CritModifier, so both names add to and read the same buff entry.
    /// </summary>
    public const int CritIncrease = (int)BuffType.CritFactor;
    public const int Perception = (int)BuffType.PerceptionSum;
    public const int IncreasedHealthRecovery = (int)BuffType.HealEffectivenessSum;
    public const int MaxHealth = (int)BuffType.AbsoluteMaxHealth;
    /// <summary>
    /// Same id as MaxHealth, so both names share one entry.
    /// </summary>
    public const int Health = (int)BuffType.AbsoluteMaxHealth;

    public const int Pierce = (int)WeaponBuffs.Pierce;
    public const int ExtraDamageAgainstWeakTarget = (int)WeaponBuffs.ExtraDamageAgainstWeakTarget;
    public const int FireDamageCloseRange = (int)WeaponBuffs.FireDamageCloseRange;
    public const int GainPowerFromCrit = (int)WeaponBuffs.GainPowerFromCrit;

    public static class CommonStats
    {
        public const int MovementSpeed = (int)BuffType.SpeedFactor;
    }
}
