// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries: world-space limits that the
// camera's view edges do not cross (ProCamera2D applies them when it moves).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DNumericBoundaries : BasePC2D
    {
        public bool UseNumericBoundaries = true;
        public bool UseTopBoundary = true;
        public float TopBoundary = 10f;
        public bool UseBottomBoundary = true;
        public float BottomBoundary = -10f;
        public bool UseLeftBoundary = true;
        public float LeftBoundary = -10f;
        public bool UseRightBoundary = true;
        public float RightBoundary = 10f;

        /// <summary>The camera position moved so that a view of the given half size stays inside the boundaries.</summary>
        internal Vector3 Clamp(Vector3 pos, Vector2 halfSize)
        {
            if (!UseNumericBoundaries) return pos;
            pos.x = ClampAxis(pos.x, halfSize.x, UseLeftBoundary, LeftBoundary, UseRightBoundary, RightBoundary);
            pos.y = ClampAxis(pos.y, halfSize.y, UseBottomBoundary, BottomBoundary, UseTopBoundary, TopBoundary);
            return pos;
        }

        static float ClampAxis(float v, float half, bool useMin, float min, bool useMax, float max)
        {
            if (useMin && useMax && max - min < half * 2f) return (min + max) * .5f;   // view wider than the room: centre it
            if (useMax && v + half > max) v = max - half;
            if (useMin && v - half < min) v = min + half;
            return v;
        }
    }
}
