// Stand-in for Easy Save 2's ES2Type: the base of a serializer for one type (the game derives its own from it).
using System;
using UnityEngine;

public abstract class ES2Type
{
    public Type type;
    /// <summary>A short id of the type within Easy Save's own types.</summary>
    public byte key = 255;
    /// <summary>A stable hash of the type's name, saved to say which type follows.</summary>
    public int hash;

    public ES2Type(Type type)
    {
        this.type = type;
        hash = StableHash(type?.FullName ?? "");
    }

    public abstract void Write(object data, ES2Writer writer);

    public abstract object Read(ES2Reader reader);

    /// <summary>Reads into an existing object; types that cannot do that throw.</summary>
    public virtual void Read(ES2Reader reader, object c)
    {
        throw new NotSupportedException($"Easy Save 2 cannot load into an existing {type}; load a new one instead.");
    }

    /// <summary>A new object to read into: a component on a new GameObject, a ScriptableObject instance, or a new T.</summary>
    public T GetOrCreate<T>()
    {
        var t = typeof(T);
        if (typeof(Component).IsAssignableFrom(t)) return (T)(object)new GameObject(t.Name).AddComponent(t);
        if (typeof(ScriptableObject).IsAssignableFrom(t)) return (T)(object)ScriptableObject.CreateInstance(t);
        return (T)Activator.CreateInstance(t, true);
    }

    static int StableHash(string text)
    {
        unchecked
        {
            int h = (int)2166136261;
            foreach (char c in text) h = (h ^ c) * 16777619;
            return h;
        }
    }
}
