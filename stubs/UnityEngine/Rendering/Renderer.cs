// Stand-in for UnityEngine.Renderer, SpriteRenderer, LineRenderer and TrailRenderer: hold their settings; nothing is drawn.
namespace UnityEngine
{
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public enum SpriteTileMode { Continuous, Adaptive }
    public enum LineAlignment { View, TransformZ, Local = 1 }
    public enum MotionVectorGenerationMode { Camera, Object, ForceNoMotion }
    public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment, Static }

    public class Renderer : Component
    {
        bool enabledField = true;
        Material[] materials_;

        public bool enabled { get => enabledField; set => enabledField = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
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
        /// <summary>
        /// Unity gives each slot its own material instance on first read, but this stub returns the
        /// shared materials, so changes to them reach every renderer that shares them.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        void SetFirst(Material m) { if (materials_ == null || materials_.Length == 0) materials_ = new Material[1]; materials_[0] = m; ownsFirst = false; }

        MaterialPropertyBlock block;
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties == null ? null : properties.Copy(); }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.Clear(); if (block != null) dest.CopyFrom(block); }
        public bool HasPropertyBlock() => block != null;

        /// <summary>The world-space box around what the renderer shows (for a sprite: its rectangle, scaled and turned).</summary>
        public Bounds bounds
        {
            get
            {
                var lb = localBounds;
                if (lb.size == Vector3.zero) return new Bounds(transform.position, Vector3.zero);
                var b = new Bounds(transform.TransformPoint(lb.min), Vector3.zero);
                var mn = lb.min; var mx = lb.max;
                foreach (var x in new[] { mn.x, mx.x }) foreach (var y in new[] { mn.y, mx.y }) foreach (var z in new[] { mn.z, mx.z })
                    b.Encapsulate(transform.TransformPoint(new Vector3(x, y, z)));
                return b;
            }
        }
        public virtual Bounds localBounds => new Bounds(Vector3.zero, Vector3.zero);

        /// <summary>Whether an active camera that renders the renderer's layer has its bounds in view.</summary>
        public bool isVisible
        {
            // Unity sets this from what was actually drawn, including shadow passes and Scene view
            // cameras. This stub works it out from the bounds instead: it tests only the centre's
            // depth against each camera's clip planes, and the projected min and max corners
            // against the 0 to 1 viewport square.
            get
            {
                if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
                var b = bounds;
                foreach (var cam in Camera.allCameras)
                {
                    if ((cam.cullingMask & (1 << gameObject.layer)) == 0) continue;
                    var c = cam.WorldToViewportPoint(b.center);
                    if (c.z < cam.nearClipPlane || c.z > cam.farClipPlane) continue;
                    var lo = cam.WorldToViewportPoint(b.min); var hi = cam.WorldToViewportPoint(b.max);
                    if (Mathf.Max(lo.x, hi.x) >= 0f && Mathf.Min(lo.x, hi.x) <= 1f && Mathf.Max(lo.y, hi.y) >= 0f && Mathf.Min(lo.y, hi.y) <= 1f) return true;
                }
                return false;
            }
        }
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
        public Vector4 realtimeLightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
    }

    public sealed class SpriteRenderer : Renderer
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

        public override Bounds localBounds
        {
            get
            {
                if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                if (drawMode == SpriteDrawMode.Simple) return sprite.bounds;
                return new Bounds(Vector3.zero, (Vector3)size);
            }
        }
    }

    public class LineRenderer : Renderer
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

        public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0f, 1f));
        public Gradient colorGradient { get; set; } = new Gradient();
    }

    public sealed class TrailRenderer : Renderer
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
        /// <summary>
        /// This stub never records trail points, so the count stays 0 and Clear has nothing to
        /// drop, whereas Unity adds points as the transform moves.
        /// </summary>
        public int positionCount => 0;
        public void Clear() { }

        public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0f, 1f));
        public Gradient colorGradient { get; set; } = new Gradient();
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum LightProbeUsage { Off, BlendProbes, UseProxyVolume, CustomProvided = 4 }
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}
