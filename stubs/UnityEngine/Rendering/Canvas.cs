// Stand-in for UnityEngine.Canvas, CanvasGroup and CanvasRenderer: hold their settings; nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    [System.Flags] public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    /// <summary>A canvas; a root screen-space canvas keeps its rectangle over the whole screen (in pixels for an overlay,
    /// in front of its camera at planeDistance otherwise), scaled by scaleFactor, as the engine does each frame.</summary>
    public sealed class Canvas : Behaviour, IMediaTick
    {
        public Canvas() { MediaClock.Add(this); }

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { var c = this; for (var p = transform.parent; p != null; p = p.parent) { var pc = p.GetComponent<Canvas>(); if (pc != null) c = pc; } return c; } }
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
        /// <summary>
        /// Empty in this stub, unlike Unity, which brings layout and graphics up to date on every
        /// canvas.
        /// </summary>
        public static void ForceUpdateCanvases() { }

        bool IMediaTick.Tick() { FitToScreen(); return true; }

        internal void FitToScreen()
        {
            if (gameObject == null || !isRootCanvas || !(transform is RectTransform rt)) return;
            float s = scaleFactor <= 0 ? 1f : scaleFactor;
            if (renderMode == RenderMode.WorldSpace) return;
            var cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;  // without a camera it acts as an overlay
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.zero;
            rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
            if (renderMode == RenderMode.ScreenSpaceOverlay || cam == null)
            {
                rt.localRotation = Quaternion.identity;
                rt.localScale = new Vector3(s, s, s);
                rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                return;
            }
            float worldHeight = cam.orthographic ? cam.orthographicSize * 2f : 2f * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float k = Screen.height == 0 ? 1f : worldHeight / Screen.height * s;
            rt.rotation = cam.transform.rotation;
            rt.localScale = new Vector3(k, k, k);
            rt.position = cam.transform.position + cam.transform.forward * planeDistance;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color color = Color.white;
        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public int materialCount { get; set; }
        public void SetColor(Color c) => color = c;
        public Color GetColor() => color;
        public void SetAlpha(float a) => color.a = a;
        public float GetAlpha() => color.a;
        public void Clear() { }
        /// <summary>
        /// The material and texture are dropped, and materialCount changes only when it is set
        /// directly, unlike Unity, which keeps them on the renderer.
        /// </summary>
        public void SetMaterial(Material material, int index) { }
        public void SetTexture(Texture texture) { }
    }
}
