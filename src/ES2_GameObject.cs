/*
 * Saves a GameObject as the list of its components that have a registered ES2Type, each prefixed
 * by that type's hash, and restores them onto a given or newly created GameObject. Components
 * without a serializer are skipped on write and left untouched on read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public sealed class ES2_GameObject : ES2Type
{
    public ES2_GameObject() : base(typeof(GameObject))
    {
    }

    public override void Write(object data, ES2Writer writer)
    {
        var comps = ((GameObject)data).GetComponents(typeof(Component));
        var compStacks = new List<Component>();
        foreach (var comp in comps)
        {
            if (ES2TypeManager.GetES2Type(comp.GetType()) != null)
            {
                compStacks.Add(comp);
            }
        }
        writer.Write(compStacks.Count);
        
        foreach (var comp in compStacks)
        {
            var type = ES2TypeManager.GetES2Type(comp.GetType());
            writer.Write(type.hash);
            writer.Write(comp);
        }
    }

    /// <summary>
    /// Components are matched by type and ordinal: the nth saved component of a type fills the nth
    /// existing one, and a new one is added only when the object has fewer. For example, loading
    /// two saved BoxColliders onto an object with one reuses it for the first and adds a second.
    /// </summary>
    public override void Read(ES2Reader reader, object c)
    {
        GameObject go = (GameObject)c;
        int count = reader.Read<int>();
        var used = new Dictionary<Type, int>();
        for (int i = 0; i < count; i++)
        {
            ES2Type type = ES2TypeManager.GetES2Type(reader.Read<int>());
            int n;
            used.TryGetValue(type.type, out n);
            used[type.type] = n + 1;
            var existing = go.GetComponents(type.type);
            var comp = n < existing.Length ? existing[n] : null;
            if (comp == null)
            {
                comp = go.AddComponent(type.type);
            }
            reader.Read<object>(type, comp);
        }
    }

    public override object Read(ES2Reader reader)
    {
        // A new GameObject already has a Transform, so a saved Transform is applied to that one
        // rather than added.
        GameObject o = new GameObject();
        Read(reader, o);
        return o;
    }
}
