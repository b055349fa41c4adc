/*
 * Buff bookkeeping keyed by provider object and integer type. Totals can be read as a sum or a
 * product, where ReadBuffProduct's default value is 1. Events fire on add and remove. A type given as
 * an enum value (BuffType, WeaponBuffs, ...) is the id of its integer value.
 */
using System;


public interface IBuffAccounting {
    void AddBuff(object buffProvider, int type, float value);
    void RemoveBuff(object buffProvider, int type);
    float ReadBuffSum(int type);
    float ReadBuffProduct(int type, float defaultValue = 1f);
    void AddBuff(object buffProvider, Enum type, float value);
    void RemoveBuff(object buffProvider, Enum type);
    float ReadBuffSum(Enum type);
    float ReadBuffProduct(Enum type, float defaultValue = 1f);
    event Action<int, float> BuffAdded;
    event Action<int, float> BuffRemoved;
}
