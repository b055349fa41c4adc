// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ShakePreset: the settings of one camera shake.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ShakePreset : ScriptableObject
    {
        public Vector2 Strength = new Vector2(10f, 10f);
        public float Duration = .5f;
        public int Vibrato = 10;
        public float Randomness = .1f;
        public float Smoothness = .1f;
        public bool UseRandomInitialAngle = true;
        public float InitialAngle;
        public Vector3 Rotation;
        public bool IgnoreTimeScale;
    }
}
