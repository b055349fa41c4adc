// Stand-in for UnityEngine.Renderer, SpriteRenderer, LineRenderer and TrailRenderer: hold their settings; nothing is drawn.
namespace UnityEngine
{
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public enum SpriteTileMode { Continuous, Adaptive }
    public enum LineAlignment { View, TransformZ, Local = 1 }
    public enum MotionVectorGenerationMode { Camera, Object, ForceNoMotion }
    public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment, Static }

    public partial class Renderer : Component
    {
        bool enabledField = true;
        Material[] materials_;

        public bool enabled { get => enabledField; set => enabledField = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
        public bool receiveShadows { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; }
        public Rendering.LightProbeUsage lightProbeUsage { get; set; }
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public GameObject lightProbeProxyVolumeOverride { get; set; }
        public Transform probeAnchor { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public int realtimeLightmapIndex { get; set; } = -1;
        public uint renderingLayerMask { get; set; } = 1;

        // Unity's `material` gives this renderer its own copy of the shared material on first access.
        public Material sharedMaterial { get => materials_ != null && materials_.Length > 0 ? materials_[0] : null; set => SetFirst(value); }
        public Material material
        {
            get
            {
                var m = sharedMaterial;
                if (m == null) m = new Material(Shader.Find("Sprites/Default")) { name = "Default-Material" };  // the engine's default material
                else if (ownsFirst) return m;
                m = new Material(m) { name = m.name + " (Instance)" };
                SetFirst(m); ownsFirst = true;
                return m;
            }
            set { SetFirst(value); ownsFirst = true; }
        }
        bool ownsFirst;
        public Material[] sharedMaterials { get => materials_ == null ? new Material[0] : (Material[])materials_.Clone(); set { materials_ = value == null ? null : (Material[])value.Clone(); ownsFirst = false; } }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        void SetFirst(Material m) { if (materials_ == null || materials_.Length == 0) materials_ = new Material[1]; materials_[0] = m; ownsFirst = false; }

        MaterialPropertyBlock block;
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties == null ? null : properties.Copy(); }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.Clear(); if (block != null) dest.CopyFrom(block); }
        public bool HasPropertyBlock() => block != null;

    }

    public sealed partial class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        Vector2 sizeField = Vector2.one;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteTileMode tileMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public Vector2 size
        {
            get => drawMode == SpriteDrawMode.Simple && sprite != null ? sprite.rect.size / sprite.pixelsPerUnit : sizeField;
            set => sizeField = value;
        }

    }

    public partial class LineRenderer : Renderer
    {
        Vector3[] points = { Vector3.zero, new Vector3(0, 0, 1) };

        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public LineAlignment alignment { get; set; }
        public LineTextureMode textureMode { get; set; }

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) { positionCount = positions.Length; System.Array.Copy(positions, points, positions.Length); }
        public int GetPositions(Vector3[] positions) { int n = System.Math.Min(positions.Length, points.Length); System.Array.Copy(points, positions, n); return n; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) => positionCount = count;
    }

    public sealed partial class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool emitting { get; set; } = true;
        public bool autodestruct { get; set; }
        public float minVertexDistance { get; set; } = 0.1f;
        public int positionCount => 0;
        public void Clear() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum LightProbeUsage { Off, BlendProbes, UseProxyVolume, CustomProvided = 4 }
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}
