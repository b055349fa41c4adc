// Stand-in for the members of UnityEngine's rendering types that use the math types (Bounds, Vector4, Color32, Ray):
// renderer and sprite bounds, vector material properties, camera rays, particle colours.
namespace UnityEngine
{
    public partial class Renderer
    {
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
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
        public Vector4 realtimeLightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
    }

    public sealed partial class SpriteRenderer
    {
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

    public sealed partial class Sprite
    {
        /// <summary>The sprite's box in its own units: size is the rectangle over pixels per unit, centred by the pivot.</summary>
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
                                           new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
        public Vector4 border { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        { var s = Create(texture, rect, pivot, pixelsPerUnit); s.border = border; return s; }
    }

    public partial class MaterialPropertyBlock
    {
        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetVector(int nameID, Vector4 value) => values[nameID] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => values.TryGetValue(nameID, out var v) && v is Vector4 t ? t : default;
    }

    public partial class Material
    {
        public void SetVector(string name, Vector4 value) => props.SetVector(name, value);
        public void SetVector(int nameID, Vector4 value) => props.SetVector(nameID, value);
        public Vector4 GetVector(string name) => props.GetVector(name);
        public Vector4 GetVector(int nameID) => props.GetVector(nameID);
    }

    public partial class Shader
    {
        public static void SetGlobalVector(string name, Vector4 value) => Globals.SetVector(name, value);
    }

    public sealed partial class Camera
    {
        /// <summary>The ray from the camera through a screen point (for an orthographic camera: straight ahead from that point).</summary>
        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(ScreenToViewportPoint(pos));
        public Ray ViewportPointToRay(Vector3 pos)
        {
            if (orthographic)
            {
                var origin = ViewportToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }
            var far = ViewportToWorldPoint(new Vector3(pos.x, pos.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public sealed partial class ParticleSystem
    {
        public partial struct EmitParams
        {
            public Color32 startColor { get; set; }
        }
    }
}
