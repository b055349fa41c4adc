// Stand-in for Com.LuisPedroFonseca.ProCamera2D.CameraTarget: a transform the camera follows, with its
// horizontal and vertical influence and an offset.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [System.Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;

        public float TargetInfluence { set { TargetInfluenceH = TargetInfluenceV = value; } }
    }
}
