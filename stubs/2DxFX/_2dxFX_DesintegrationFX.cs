// Stand-in for 2DxFX's _2dxFX_DesintegrationFX: a disintegration effect on a sprite that holds its amount.
using UnityEngine;

public class _2dxFX_DesintegrationFX : MonoBehaviour
{
    /// <summary>How far the sprite has disintegrated: 0 shows it whole, 1 has it gone.</summary>
    [Range(0f, 1f)] public float Desintegration = 0.5f;
}
