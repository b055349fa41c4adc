// Stand-in for Camera Filter Pack's CameraFilterPack_Color_GrayScale: a grey-scale camera filter that holds its fade.
using UnityEngine;

public class CameraFilterPack_Color_GrayScale : MonoBehaviour
{
    /// <summary>How far the picture is turned grey: 0 leaves it, 1 is fully grey.</summary>
    [Range(0f, 1f)] public float _Fade = 1f;
}
