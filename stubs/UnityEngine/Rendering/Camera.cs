// Stand-in for UnityEngine.Camera: holds its settings and maps between screen, viewport and world points for real,
// from its transform, projection (orthographic size or field of view), viewport rect and the Screen size. Draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera() { lock (all) all.Add(this); }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public int targetDisplay { get; set; }
        public float aspect { get => aspectSet ?? (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight); set => aspectSet = value; }
        float? aspectSet;
        public void ResetAspect() => aspectSet = null;

        /// <summary>
        /// Always follows the Screen size, unlike Unity, where a camera with a targetTexture takes
        /// its pixel size from that texture.
        /// </summary>
        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        public Rect pixelRect => new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight);
        public int scaledPixelWidth => pixelWidth;
        public int scaledPixelHeight => pixelHeight;

        static IEnumerable<Camera> Live() { lock (all) { all.RemoveAll(c => c == null); return all.ToArray(); } }
        static bool Active(Camera c) => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;

        public static Camera main { get { foreach (var c in Live()) if (Active(c) && c.CompareTag("MainCamera")) return c; return null; } }
        /// <summary>
        /// In Unity, current is the camera being rendered, and it is null outside rendering
        /// callbacks; here it is always the same as main.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras { get { var r = new List<Camera>(); foreach (var c in Live()) if (Active(c)) r.Add(c); return r.ToArray(); } }
        public static int allCamerasCount => allCameras.Length;
        public static int GetAllCameras(Camera[] cameras) { var a = allCameras; int n = System.Math.Min(a.Length, cameras.Length); System.Array.Copy(a, cameras, n); return n; }

        // Half height of the view at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            var local = new Vector3((v.x * 2f - 1f) * h * aspect, (v.y * 2f - 1f) * h, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / (h * aspect) + 1f) * 0.5f, (local.y / h + 1f) * 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            var pr = pixelRect;
            return new Vector3(pr.width == 0 ? 0 : (s.x - pr.x) / pr.width, pr.height == 0 ? 0 : (s.y - pr.y) / pr.height, s.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            var pr = pixelRect;
            return new Vector3(pr.x + v.x * pr.width, pr.y + v.y * pr.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));

        /// <summary>
        /// Empty in this stub, unlike Unity, which draws the camera's view into its targetTexture
        /// or onto the screen.
        /// </summary>
        public void Render() { }
        public void CopyFrom(Camera other)
        {
            orthographicSize = other.orthographicSize; orthographic = other.orthographic; fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; backgroundColor = other.backgroundColor;
            clearFlags = other.clearFlags; cullingMask = other.cullingMask; depth = other.depth; rect = other.rect;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }

        /// <summary>The ray from the camera through a screen point (for an orthographic camera: straight ahead from that point).</summary>
        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(ScreenToViewportPoint(pos));
        public Ray ViewportPointToRay(Vector3 pos)
        {
            if (orthographic)
            {
                var origin = ViewportToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }
            // The ray starts at the camera position here, unlike Unity, where a perspective ray
            // starts on the near clip plane; the direction through the point is the same.
            var far = ViewportToWorldPoint(new Vector3(pos.x, pos.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }
}
