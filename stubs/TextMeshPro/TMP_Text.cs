// Stand-in for TMPro.TMP_Text, TextMeshProUGUI and TextMeshPro: hold their text and style settings; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Values are plain stored properties with no layout behind them, so settings read back as set
    /// and layout results are fixed; the asset types only hold references.
    /// </summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;

        public virtual string text { get => m_text; set { m_text = value ?? ""; havePropertiesChanged = true; } }
        public TMP_FontAsset font { get; set; }
        public Material fontSharedMaterial { get; set; }
        /// <summary>
        /// fontMaterial shares fontSharedMaterial here; in TextMeshPro, reading fontMaterial makes
        /// an instance of the material for this text.
        /// </summary>
        public Material fontMaterial { get => fontSharedMaterial; set => fontSharedMaterial = value; }
        public TMP_SpriteAsset spriteAsset { get; set; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public float fontSizeMin { get; set; } = 18f;
        public float fontSizeMax { get; set; } = 72f;
        public bool enableAutoSizing { get; set; }
        public FontStyles fontStyle { get; set; }
        public FontWeight fontWeight { get; set; } = FontWeight.Regular;
        /// <summary>
        /// alignment and the two split alignments are independent here; in TextMeshPro, alignment
        /// combines them, as the enum values show (TopLeft 257 = Top 256 | Left 1).
        /// </summary>
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public HorizontalAlignmentOptions horizontalAlignment { get; set; } = HorizontalAlignmentOptions.Left;
        public VerticalAlignmentOptions verticalAlignment { get; set; } = VerticalAlignmentOptions.Top;
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        public TextWrappingModes textWrappingMode { get; set; } = TextWrappingModes.Normal;
        public TextOverflowModes overflowMode { get; set; }
        /// <summary>
        /// Always false here; TextMeshPro sets it from the laid-out text.
        /// </summary>
        public bool isTextOverflowing => false;
        public int maxVisibleCharacters { get; set; } = 99999;
        public int maxVisibleWords { get; set; } = 99999;
        public int maxVisibleLines { get; set; } = 99999;
        public int firstVisibleCharacter { get; set; }
        public int pageToDisplay { get; set; } = 1;
        public float characterSpacing { get; set; }
        public float wordSpacing { get; set; }
        public float lineSpacing { get; set; }
        public float paragraphSpacing { get; set; }
        public bool isRightToLeftText { get; set; }
        public bool enableKerning { get; set; } = true;
        public bool extraPadding { get; set; }
        public bool parseCtrlCharacters { get; set; } = true;
        public bool isVolumetricText => false;
        public bool havePropertiesChanged { get; set; }
        public float outlineWidth { get; set; }
        public bool enableVertexGradient { get; set; }
        public VertexGradient colorGradient { get; set; }
        public bool overrideColorTags { get; set; }

        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }


        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = Format(sourceText, arg0);
        public void SetText(string sourceText, float arg0, float arg1) => text = Format(sourceText, arg0, arg1);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => text = Format(sourceText, arg0, arg1, arg2);
        public void SetText(System.Text.StringBuilder sourceText) => text = sourceText?.ToString();
        public void SetText(char[] sourceText) => text = sourceText == null ? "" : new string(sourceText);
        public void SetCharArray(char[] sourceText) => SetText(sourceText);

        // TMP's SetText format: {0}, {1}... with an optional ":N" giving the number of decimals.
        static string Format(string format, params float[] args)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                int close = c == '{' ? format.IndexOf('}', i) : -1;
                if (close < 0) { sb.Append(c); continue; }
                var spec = format.Substring(i + 1, close - i - 1).Split(':');
                if (!int.TryParse(spec[0], out int idx) || idx >= args.Length) { sb.Append(c); continue; }
                int decimals = spec.Length > 1 && int.TryParse(spec[1], out int d) ? d : 0;
                sb.Append(args[idx].ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture));
                i = close;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only clears havePropertiesChanged; TextMeshPro rebuilds the mesh and text info here.
        /// </summary>
        public void ForceMeshUpdate() => havePropertiesChanged = false;
        public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing = false) => havePropertiesChanged = false;
        public void UpdateMeshPadding() { }
        public void UpdateVertexData() { }
        public void SetVerticesDirty(bool dummy) { }
        public virtual void ClearMesh() { }
        public virtual void ComputeMarginSize() { }

        public Vector4 margin { get; set; }
        public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
        public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public Renderer renderer => GetComponent<Renderer>();
    }

    public class TMP_FontAsset : ScriptableObject
    {
        public Material material { get; set; }
        public FaceInfo faceInfo { get; set; }
        /// <summary>
        /// Every character counts as present here, unlike TextMeshPro, which looks it up in the
        /// font's character table.
        /// </summary>
        public bool HasCharacter(char character) => true;
        public bool HasCharacters(string text) => true;
        /// <summary>
        /// Copies only the font's name; TextMeshPro builds a dynamic atlas from the font.
        /// </summary>
        public static TMP_FontAsset CreateFontAsset(Font font) => new TMP_FontAsset { name = font?.name };
    }

    public struct FaceInfo
    {
        public string familyName { get; set; }
        public float pointSize { get; set; }
        public float lineHeight { get; set; }
    }

    public class TMP_SpriteAsset : ScriptableObject
    {
        public Texture spriteSheet { get; set; }
        public Material material { get; set; }
    }

    public struct VertexGradient
    {
        public Color topLeft, topRight, bottomLeft, bottomRight;
        public VertexGradient(Color color) { topLeft = topRight = bottomLeft = bottomRight = color; }
        public VertexGradient(Color color0, Color color1, Color color2, Color color3) { topLeft = color0; topRight = color1; bottomLeft = color2; bottomRight = color3; }
    }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }
    public enum FontWeight { Thin = 100, ExtraLight = 200, Light = 300, Regular = 400, Medium = 500, SemiBold = 600, Bold = 700, Heavy = 800, Black = 900 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }
    public enum TextWrappingModes { NoWrap, Normal, PreserveWhitespace, PreserveWhitespaceNoWrap }
    public enum HorizontalAlignmentOptions { Left = 1, Center = 2, Right = 4, Justified = 8, Flush = 16, Geometry = 32 }
    public enum VerticalAlignmentOptions { Top = 256, Middle = 512, Bottom = 1024, Baseline = 2048, Geometry = 4096, Capline = 8192 }

    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264, TopFlush = 272, TopGeoAligned = 288,
        Left = 513, Center = 514, Right = 516, Justified = 520, Flush = 528, CenterGeoAligned = 544,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032, BottomFlush = 1040, BottomGeoAligned = 1056,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052, BaselineJustified = 2056, BaselineFlush = 2064, BaselineGeoAligned = 2080,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100, MidlineJustified = 4104, MidlineFlush = 4112, MidlineGeoAligned = 4128,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196, CaplineJustified = 8200, CaplineFlush = 8208, CaplineGeoAligned = 8224,
        Converted = 65535
    }
}
