// Stand-in for Com.LuisPedroFonseca.ProCamera2D.EaseType and the easing it names (ProCamera2D's Utils.EaseFromTo),
// and for ProCamera2D's UpdateType.
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum EaseType { EaseInOut, EaseOut, EaseIn, Linear }

    public enum UpdateType { LateUpdate, FixedUpdate, ManualUpdate }

    public static class Utils
    {
        public static float EaseFromTo(float start, float end, float value, EaseType type = EaseType.EaseInOut)
        {
            float t = value < 0f ? 0f : value > 1f ? 1f : value;
            switch (type)
            {
                case EaseType.EaseIn: t = t * t; break;
                case EaseType.EaseOut: t = t * (2f - t); break;
                case EaseType.EaseInOut: t = t < .5f ? 2f * t * t : -1f + (4f - 2f * t) * t; break;
            }
            return start + (end - start) * t;
        }
    }
}
