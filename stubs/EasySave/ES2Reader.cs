// Stand-in for Easy Save 2's ES2Reader: reads values from a stream through their registered ES2Types.
using System;
using System.IO;

public class ES2Reader : IDisposable
{
    public BinaryReader reader;

    public ES2Reader(Stream stream) { reader = new BinaryReader(stream); }

    public T Read<T>()
    {
        if (typeof(T).IsEnum) return (T)Enum.ToObject(typeof(T), reader.ReadInt32());
        return (T)ES2TypeManager.Require(typeof(T)).Read(this);
    }

    public T Read<T>(ES2Type type) => (T)type.Read(this);

    /// <summary>Reads into an existing object with the given type.</summary>
    public void Read<T>(ES2Type type, T c) => type.Read(this, c);

    public T[] ReadArray<T>() => ReadArray<T>(typeof(T).IsEnum ? null : ES2TypeManager.Require(typeof(T)));

    public T[] ReadArray<T>(ES2Type type)
    {
        int count = reader.ReadInt32();
        if (count < 0) return null;
        var result = new T[count];
        for (int i = 0; i < count; i++)
            result[i] = type == null ? Read<T>() : (T)type.Read(this);
        return result;
    }

    public void Dispose() => reader.Dispose();
}
