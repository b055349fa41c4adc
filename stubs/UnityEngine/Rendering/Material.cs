// Stand-in for UnityEngine.Material, Shader and MaterialPropertyBlock: hold the property values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static int PropertyToID(string name)
        {
            lock (ids) { if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1; return id; }
        }
        // Every shader name is known: the stand-in draws nothing, so any name gives a shader object holding that name.
        public static Shader Find(string name) { if (name == null) return null; if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name }; return s; }
        public static void SetGlobalFloat(string name, float value) => Globals.SetFloat(name, value);
        public static void SetGlobalFloat(int nameID, float value) => Globals.SetFloat(nameID, value);
        public static void SetGlobalColor(string name, Color value) => Globals.SetColor(name, value);
        public static void SetGlobalTexture(string name, Texture value) => Globals.SetTexture(name, value);
        public static float GetGlobalFloat(string name) => Globals.GetFloat(name);
        internal static readonly MaterialPropertyBlock Globals = new MaterialPropertyBlock();
        /// <summary>
        /// This is always true in this stub, whereas Unity answers whether the shader can run on
        /// the current graphics hardware.
        /// </summary>
        public bool isSupported => true;
        public int renderQueue { get; set; } = 2000;

        public static void SetGlobalVector(string name, Vector4 value) => Globals.SetVector(name, value);
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, object> values = new Dictionary<int, object>();
        internal MaterialPropertyBlock Copy() { var b = new MaterialPropertyBlock(); b.CopyFrom(this); return b; }
        internal void CopyFrom(MaterialPropertyBlock o) { foreach (var kv in o.values) values[kv.Key] = kv.Value; }
        T Get<T>(int id) => values.TryGetValue(id, out var v) && v is T t ? t : default;

        public bool isEmpty => values.Count == 0;
        public void Clear() => values.Clear();
        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => values[nameID] = value;
        public void SetInt(string name, int value) => values[Shader.PropertyToID(name)] = (float)value;
        public void SetInt(int nameID, int value) => values[nameID] = (float)value;
        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public void SetColor(int nameID, Color value) => values[nameID] = value;
        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;
        public void SetTexture(int nameID, Texture value) => values[nameID] = value;
        public float GetFloat(string name) => Get<float>(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => Get<float>(nameID);
        public int GetInt(string name) => (int)GetFloat(name);
        public Color GetColor(string name) => Get<Color>(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => Get<Color>(nameID);
        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name));
        public bool HasProperty(string name) => values.ContainsKey(Shader.PropertyToID(name));

        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetVector(int nameID, Vector4 value) => values[nameID] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => values.TryGetValue(nameID, out var v) && v is Vector4 t ? t : default;
    }

    public class Material : Object
    {
        internal readonly MaterialPropertyBlock props = new MaterialPropertyBlock();
        readonly HashSet<string> keywords = new HashSet<string>();
        static readonly int ColorId = Shader.PropertyToID("_Color"), MainTexId = Shader.PropertyToID("_MainTex");

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            props.CopyFrom(source.props); keywords.UnionWith(source.keywords);
        }

        public Shader shader { get; set; }
        /// <summary>
        /// This reads -1 until it is set in this stub, whereas Unity reports the shader's queue
        /// when the material has no queue of its own.
        /// </summary>
        public int renderQueue { get; set; } = -1;
        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }
        public Texture mainTexture { get => GetTexture(MainTexId); set => SetTexture(MainTexId, value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public string[] shaderKeywords { get => new List<string>(keywords).ToArray(); set { keywords.Clear(); if (value != null) keywords.UnionWith(value); } }

        // Properties read before they are set: colours default to white (as most shaders declare), the rest to zero.
        public bool HasProperty(string name) => true;
        /// <summary>
        /// This answers true for any property in this stub, whereas Unity answers whether the
        /// material's shader declares the property.
        /// </summary>
        public bool HasProperty(int nameID) => true;
        public void SetFloat(string name, float value) => props.SetFloat(name, value);
        public void SetFloat(int nameID, float value) => props.SetFloat(nameID, value);
        public float GetFloat(string name) => props.GetFloat(name);
        public float GetFloat(int nameID) => props.GetFloat(nameID);
        public void SetInt(string name, int value) => props.SetInt(name, value);
        public void SetInt(int nameID, int value) => props.SetInt(nameID, value);
        public int GetInt(string name) => props.GetInt(name);
        public void SetColor(string name, Color value) => props.SetColor(name, value);
        public void SetColor(int nameID, Color value) => props.SetColor(nameID, value);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => props.values.TryGetValue(nameID, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string name, Texture value) => props.SetTexture(name, value);
        public void SetTexture(int nameID, Texture value) => props.SetTexture(nameID, value);
        public Texture GetTexture(string name) => props.GetTexture(name);
        public Texture GetTexture(int nameID) => props.values.TryGetValue(nameID, out var v) ? v as Texture : null;
        /// <summary>
        /// Offset and scale are kept under their own keys here, so unlike Unity they neither appear
        /// in nor change with the texture's _ST vector.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) => props.values[Shader.PropertyToID(name + "_ST.offset")] = value;
        public Vector2 GetTextureOffset(string name) => props.values.TryGetValue(Shader.PropertyToID(name + "_ST.offset"), out var v) ? (Vector2)v : Vector2.zero;
        public void SetTextureScale(string name, Vector2 value) => props.values[Shader.PropertyToID(name + "_ST.scale")] = value;
        public Vector2 GetTextureScale(string name) => props.values.TryGetValue(Shader.PropertyToID(name + "_ST.scale"), out var v) ? (Vector2)v : Vector2.one;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
        public void CopyPropertiesFromMaterial(Material mat) { props.CopyFrom(mat.props); keywords.UnionWith(mat.keywords); }
        /// <summary>
        /// Only the colour is blended here, whereas Unity blends every colour and float property of
        /// the two materials.
        /// </summary>
        public void Lerp(Material start, Material end, float t) { color = Color.Lerp(start.color, end.color, t); }
        public void SetVector(string name, Vector4 value) => props.SetVector(name, value);
        public void SetVector(int nameID, Vector4 value) => props.SetVector(nameID, value);
        public Vector4 GetVector(string name) => props.GetVector(name);
        public Vector4 GetVector(int nameID) => props.GetVector(nameID);
    }
}
