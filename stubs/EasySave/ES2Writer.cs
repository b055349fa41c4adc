// Stand-in for Easy Save 2's ES2Writer: writes values to a stream through their registered ES2Types.
using System;
using System.IO;

public class ES2Writer : IDisposable
{
    public BinaryWriter writer;

    public ES2Writer(Stream stream) { writer = new BinaryWriter(stream); }

    /// <summary>Writes a value with the ES2Type of its runtime type (enums as their number).</summary>
    public void Write<T>(T param)
    {
        var t = param == null ? typeof(T) : param.GetType();
        if (t.IsEnum) { writer.Write(Convert.ToInt32(param)); return; }
        ES2TypeManager.Require(t).Write(param, this);
    }

    /// <summary>Writes an array: its length (-1 for null), then each element.</summary>
    public void Write<T>(T[] param)
    {
        if (param == null) { writer.Write(-1); return; }
        writer.Write(param.Length);
        foreach (var item in param) Write(item);
    }

    public void Dispose() => writer.Dispose();
}
