// Stand-in for 2DxFX's _2dxFX_NewTeleportation2: a teleport effect on a sprite that holds its fade.
using UnityEngine;

public class _2dxFX_NewTeleportation2 : MonoBehaviour
{
    /// <summary>How far the sprite has teleported away: 0 shows it whole, 1 has it gone.</summary>
    [Range(0f, 1f)] public float _Fade = 0f;
}
