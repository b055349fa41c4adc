// Stand-in for Easy Save 2's built-in types of engine objects and classes: each writes the listed settings of the
// object (those its type has) as one JSON object, and reads them back into a new or a given object.

public sealed class ES2_BoneWeight : ES2Type
{
    static readonly string[] members = { "weight0", "weight1", "weight2", "weight3", "boneIndex0", "boneIndex1", "boneIndex2", "boneIndex3" };
    public ES2_BoneWeight() : base(ES2Builtin.EngineType("UnityEngine.BoneWeight")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_Gradient : ES2Type
{
    static readonly string[] members = { "mode", "colorKeys", "alphaKeys" };
    public ES2_Gradient() : base(ES2Builtin.EngineType("UnityEngine.Gradient")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_Texture : ES2Type
{
    static readonly string[] members = { "name", "filterMode", "wrapMode", "anisoLevel", "mipMapBias" };
    public ES2_Texture() : base(ES2Builtin.EngineType("UnityEngine.Texture")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_Texture2D : ES2Type
{
    static readonly string[] members = { "name", "filterMode", "wrapMode", "anisoLevel", "mipMapBias" };
    /// <summary>
    /// In this stub only these settings are saved, so a Texture2D read back has none of its pixels.
    /// Easy Save 2 differs: it saves the texture's image data, which is why it needs the texture to
    /// be readable.
    /// </summary>
    public ES2_Texture2D() : base(ES2Builtin.EngineType("UnityEngine.Texture2D")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_Sprite : ES2Type
{
    static readonly string[] members = { "name" };
    public ES2_Sprite() : base(ES2Builtin.EngineType("UnityEngine.Sprite")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_Material : ES2Type
{
    static readonly string[] members = { "name", "color", "mainTextureOffset", "mainTextureScale", "renderQueue" };
    public ES2_Material() : base(ES2Builtin.EngineType("UnityEngine.Material")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_Mesh : ES2Type
{
    static readonly string[] members = { "name", "vertices", "triangles", "normals", "tangents", "uv", "colors", "bounds" };
    public ES2_Mesh() : base(ES2Builtin.EngineType("UnityEngine.Mesh")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_Transform : ES2Type
{
    static readonly string[] members = { "localPosition", "localRotation", "localScale" };
    public ES2_Transform() : base(ES2Builtin.EngineType("UnityEngine.Transform")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_BoxCollider : ES2Type
{
    static readonly string[] members = { "enabled", "isTrigger", "center", "size" };
    public ES2_BoxCollider() : base(ES2Builtin.EngineType("UnityEngine.BoxCollider")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_SphereCollider : ES2Type
{
    static readonly string[] members = { "enabled", "isTrigger", "center", "radius" };
    public ES2_SphereCollider() : base(ES2Builtin.EngineType("UnityEngine.SphereCollider")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_CapsuleCollider : ES2Type
{
    static readonly string[] members = { "enabled", "isTrigger", "center", "radius", "height", "direction" };
    public ES2_CapsuleCollider() : base(ES2Builtin.EngineType("UnityEngine.CapsuleCollider")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_MeshCollider : ES2Type
{
    static readonly string[] members = { "enabled", "isTrigger", "convex" };
    public ES2_MeshCollider() : base(ES2Builtin.EngineType("UnityEngine.MeshCollider")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_PolygonCollider2D : ES2Type
{
    static readonly string[] members = { "enabled", "isTrigger", "offset", "points" };
    public ES2_PolygonCollider2D() : base(ES2Builtin.EngineType("UnityEngine.PolygonCollider2D")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_SkinnedMeshRenderer : ES2Type
{
    static readonly string[] members = { "enabled", "updateWhenOffscreen", "localBounds" };
    public ES2_SkinnedMeshRenderer() : base(ES2Builtin.EngineType("UnityEngine.SkinnedMeshRenderer")) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}

public sealed class ES2_ES2AutoSaveManager : ES2Type
{
    static readonly string[] members = { "enabled" };
    public ES2_ES2AutoSaveManager() : base(typeof(ES2AutoSaveManager)) { }
    public override void Write(object data, ES2Writer writer) => ES2Builtin.WriteMembers(data, members, writer);
    public override object Read(ES2Reader reader) => ES2Builtin.ReadMembers(reader, ES2Builtin.Create(type));
    public override void Read(ES2Reader reader, object c) => ES2Builtin.ReadMembers(reader, c);
}
