// Stand-in for Easy Save 2's built-in types of the .NET primitives, System.Enum (as its number) and System.Object (JSON with its type name).
using System;
using Newtonsoft.Json;
using ES3Internal;

public sealed class ES2_bool : ES2Type
{
    public ES2_bool() : base(typeof(bool)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((bool)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadBoolean();
}

public sealed class ES2_byte : ES2Type
{
    public ES2_byte() : base(typeof(byte)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((byte)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadByte();
}

public sealed class ES2_char : ES2Type
{
    public ES2_char() : base(typeof(char)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((char)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadChar();
}

public sealed class ES2_decimal : ES2Type
{
    public ES2_decimal() : base(typeof(decimal)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((decimal)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadDecimal();
}

public sealed class ES2_double : ES2Type
{
    public ES2_double() : base(typeof(double)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((double)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadDouble();
}

public sealed class ES2_float : ES2Type
{
    public ES2_float() : base(typeof(float)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((float)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadSingle();
}

public sealed class ES2_int : ES2Type
{
    public ES2_int() : base(typeof(int)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((int)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadInt32();
}

public sealed class ES2_long : ES2Type
{
    public ES2_long() : base(typeof(long)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((long)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadInt64();
}

public sealed class ES2_sbyte : ES2Type
{
    public ES2_sbyte() : base(typeof(sbyte)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((sbyte)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadSByte();
}

public sealed class ES2_short : ES2Type
{
    public ES2_short() : base(typeof(short)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((short)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadInt16();
}

public sealed class ES2_string : ES2Type
{
    public ES2_string() : base(typeof(string)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((string)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadString();
}

public sealed class ES2_uint : ES2Type
{
    public ES2_uint() : base(typeof(uint)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((uint)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadUInt32();
}

public sealed class ES2_ulong : ES2Type
{
    public ES2_ulong() : base(typeof(ulong)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((ulong)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadUInt64();
}

public sealed class ES2_ushort : ES2Type
{
    public ES2_ushort() : base(typeof(ushort)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write((ushort)data);
    public override object Read(ES2Reader reader) => reader.reader.ReadUInt16();
}

public sealed class ES2_Enum : ES2Type
{
    public ES2_Enum() : base(typeof(Enum)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write(Convert.ToInt32(data));
    public override object Read(ES2Reader reader) => reader.reader.ReadInt32();
}

public sealed class ES2_object : ES2Type
{
    static readonly JsonSerializerSettings typed = new JsonSerializerSettings
    {
        ContractResolver = ES3Json.Settings.ContractResolver, Converters = ES3Json.Settings.Converters,
        TypeNameHandling = TypeNameHandling.All, TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
    };

    public ES2_object() : base(typeof(object)) { }
    public override void Write(object data, ES2Writer writer) => writer.writer.Write(JsonConvert.SerializeObject(data, typeof(object), typed));
    public override object Read(ES2Reader reader) => JsonConvert.DeserializeObject(reader.reader.ReadString(), typeof(object), typed);
}
