using System;
using System.Collections.Generic;
using System.Linq;

public class BuffAccounting : IBuffAccounting
{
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

        if (!buff.ProviderDictionary.ContainsKey(buffProvider)) buff.ProviderDictionary.Add(buffProvider, value);
        else buff.ProviderDictionary[buffProvider] = value;

        BuffAdded?.Invoke(type, value);
    }

    public void RemoveBuff(object buffProvider, int type)
    {
        var buff = buffForType(type);
        buff.ProviderDictionary.TryGetValue(buffProvider, out var value);
        buff.ProviderDictionary.Remove(buffProvider);

        BuffRemoved?.Invoke(type, value);
    }

    public float ReadBuffSum(int type)
    {
        var values = buffForType(type).ProviderDictionary.Values;
        if (values.Count == 0) return 0f;
        return values.Sum();
    }

    public float ReadBuffProduct(int type, float defaultValue = 1)
    {
        var values = buffForType(type).ProviderDictionary.Values;
        var value = defaultValue;
        foreach (float buffValue in values)
        {
            value *= buffValue;
        }

        return value;
    }

    public bool HasBuff(int type)
    {
        return buffs.ContainsKey(type);
    }

    public void ClearAll()
    {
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
