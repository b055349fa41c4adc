// Stand-in for UnityEngine.Ray and Ray2D: a half-line with a normalized direction.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Ray
    {
        Vector3 origin_, direction_;

        public Ray(Vector3 origin, Vector3 direction) { origin_ = origin; direction_ = direction.normalized; }

        public Vector3 origin { get => origin_; set => origin_ = value; }
        public Vector3 direction { get => direction_; set => direction_ = value.normalized; }
        public Vector3 GetPoint(float distance) => origin_ + direction_ * distance;
        public override string ToString() => $"Origin: {origin_}, Dir: {direction_}";
    }

    [Serializable]
    public struct Ray2D
    {
        Vector2 origin_, direction_;

        public Ray2D(Vector2 origin, Vector2 direction) { origin_ = origin; direction_ = direction.normalized; }

        public Vector2 origin { get => origin_; set => origin_ = value; }
        public Vector2 direction { get => direction_; set => direction_ = value.normalized; }
        public Vector2 GetPoint(float distance) => origin_ + direction_ * distance;
        public override string ToString() => $"Origin: {origin_}, Dir: {direction_}";
    }
}
