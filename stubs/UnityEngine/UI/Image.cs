// Stand-in for UnityEngine.UI.Image: shows a sprite; holds its sprite, fill and type settings.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] bool m_FillClockwise = true;
        [SerializeField] int m_FillOrigin;
        [SerializeField] bool m_PreserveAspect;
        [SerializeField] bool m_FillCenter = true;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => activeSpriteOverride ?? m_Sprite; set => activeSpriteOverride = value; }
        Sprite activeSpriteOverride;
        public Type type { get => m_Type; set => m_Type = value; }
        public FillMethod fillMethod { get => m_FillMethod; set => m_FillMethod = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public bool fillClockwise { get => m_FillClockwise; set => m_FillClockwise = value; }
        public int fillOrigin { get => m_FillOrigin; set => m_FillOrigin = value; }
        public bool fillCenter { get => m_FillCenter; set => m_FillCenter = value; }
        public bool preserveAspect { get => m_PreserveAspect; set => m_PreserveAspect = value; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public bool useSpriteMesh { get; set; }
        public float pixelsPerUnitMultiplier { get; set; } = 1f;
        /// <summary>
        /// Unity divides the sprite's pixels per unit by the canvas's referencePixelsPerUnit. Here
        /// it is the sprite's own value, or 100 when there is no sprite.
        /// </summary>
        public float pixelsPerUnit => sprite != null ? sprite.pixelsPerUnit : 100f;
        public override Texture mainTexture => sprite != null ? sprite.texture : null;

        /// <summary>
        /// Unity sizes from the active (override) sprite and pins anchorMax to anchorMin. This stub
        /// uses sprite and leaves the anchors as they are.
        /// </summary>
        public override void SetNativeSize()
        {
            var rt = rectTransform;
            if (sprite == null || rt == null) return;
            rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height) * (100f / pixelsPerUnit) / pixelsPerUnitMultiplier;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public Rect uvRect { get => m_UVRect; set => m_UVRect = value; }
        public override Texture mainTexture => m_Texture;
        public override void SetNativeSize() { var rt = rectTransform; if (m_Texture != null && rt != null) rt.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height); }
    }
}
