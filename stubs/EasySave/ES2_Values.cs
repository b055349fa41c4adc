// Stand-in for Easy Save 2's built-in types of value types: each value is written as one JSON string.

public sealed class ES2_DateTime : ES2Type
{
    public ES2_DateTime() : base(typeof(System.DateTime)) { }
    /// <summary>
    /// In this stub the value goes out as one length-prefixed JSON string through
    /// BinaryWriter.Write(string), and every type in this file does the same. Easy Save 2's
    /// built-in value types write their components as binary fields, so data from one cannot be
    /// read by the other.
    /// </summary>
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Color : ES2Type
{
    public ES2_Color() : base(ES2Builtin.EngineType("UnityEngine.Color")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Color32 : ES2Type
{
    public ES2_Color32() : base(ES2Builtin.EngineType("UnityEngine.Color32")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Bounds : ES2Type
{
    public ES2_Bounds() : base(ES2Builtin.EngineType("UnityEngine.Bounds")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_GradientAlphaKey : ES2Type
{
    public ES2_GradientAlphaKey() : base(ES2Builtin.EngineType("UnityEngine.GradientAlphaKey")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_GradientColorKey : ES2Type
{
    public ES2_GradientColorKey() : base(ES2Builtin.EngineType("UnityEngine.GradientColorKey")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Matrix4x4 : ES2Type
{
    public ES2_Matrix4x4() : base(ES2Builtin.EngineType("UnityEngine.Matrix4x4")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Quaternion : ES2Type
{
    public ES2_Quaternion() : base(ES2Builtin.EngineType("UnityEngine.Quaternion")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Rect : ES2Type
{
    public ES2_Rect() : base(ES2Builtin.EngineType("UnityEngine.Rect")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Vector2 : ES2Type
{
    public ES2_Vector2() : base(ES2Builtin.EngineType("UnityEngine.Vector2")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Vector3 : ES2Type
{
    public ES2_Vector3() : base(ES2Builtin.EngineType("UnityEngine.Vector3")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}

public sealed class ES2_Vector4 : ES2Type
{
    public ES2_Vector4() : base(ES2Builtin.EngineType("UnityEngine.Vector4")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteValue(data, type, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadValue(reader, type);
}
