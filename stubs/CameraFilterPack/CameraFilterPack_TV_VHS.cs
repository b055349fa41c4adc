// Stand-in for Camera Filter Pack's CameraFilterPack_TV_VHS: a VHS-tape camera filter that holds its settings.
using UnityEngine;

public class CameraFilterPack_TV_VHS : MonoBehaviour
{
    [Range(0f, 256f)] public float Cryptage = 64f;
    [Range(0f, 256f)] public float WhiteParasite = 1f;
}
