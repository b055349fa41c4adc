// Stand-in for the members of TMPro.TMP_Text that use the engine's math types (margins, vertex colours, bounds).
using UnityEngine;

namespace TMPro
{
    public abstract partial class TMP_Text
    {
        public Vector4 margin { get; set; }
        public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
        public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
        public virtual Bounds bounds => new Bounds(Vector3.zero, new Vector3(preferredWidth, preferredHeight, 0f));
        public virtual Bounds textBounds => bounds;
    }
}
