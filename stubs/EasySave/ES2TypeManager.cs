// Stand-in for Easy Save 2's ES2TypeManager: the registry of ES2Types that ES2Init fills.
using System;
using System.Collections.Generic;

public static class ES2TypeManager
{
    public static Dictionary<Type, ES2Type> types;

    /// <summary>The ES2Type registered for the type (enums share the one for System.Enum), or null.</summary>
    public static ES2Type GetES2Type(Type type)
    {
        if (types == null || type == null) return null;
        if (types.TryGetValue(type, out var es2Type)) return es2Type;
        if (type.IsEnum && types.TryGetValue(typeof(Enum), out es2Type)) return es2Type;
        return null;
    }

    /// <summary>The ES2Type whose hash this is, or null.</summary>
    public static ES2Type GetES2Type(int hash)
    {
        if (types == null) return null;
        foreach (var es2Type in types.Values)
            if (es2Type.hash == hash) return es2Type;
        return null;
    }

    internal static ES2Type Require(Type type) =>
        GetES2Type(type) ?? throw new InvalidOperationException($"Easy Save 2 has no ES2Type for {type}: add one to ES2Init.");
}
