// Stand-in for UnityEngine.Plane: an infinite plane (normal and distance from the origin), computed for real.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Plane
    {
        Vector3 normal_;
        float distance_;

        public Plane(Vector3 inNormal, Vector3 inPoint) { normal_ = inNormal.normalized; distance_ = -Vector3.Dot(normal_, inPoint); }
        public Plane(Vector3 inNormal, float d) { normal_ = inNormal.normalized; distance_ = d; }
        public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) { }

        public Vector3 normal { get => normal_; set => normal_ = value; }
        public float distance { get => distance_; set => distance_ = value; }
        public Plane flipped => new Plane(-normal_, -distance_);

        public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) => this = new Plane(inNormal, inPoint);
        public void Set3Points(Vector3 a, Vector3 b, Vector3 c) => this = new Plane(a, b, c);
        public void Flip() => this = flipped;
        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal_, point) + distance_;
        public bool GetSide(Vector3 point) => GetDistanceToPoint(point) > 0f;
        public bool SameSide(Vector3 a, Vector3 b) => GetSide(a) == GetSide(b);
        public Vector3 ClosestPointOnPlane(Vector3 point) => point - normal_ * GetDistanceToPoint(point);

        // Unity: true when the ray hits the front; enter is the distance, negative when the plane is behind the ray.
        public bool Raycast(Ray ray, out float enter)
        {
            var vdot = Vector3.Dot(ray.direction, normal_);
            var ndot = -Vector3.Dot(ray.origin, normal_) - distance_;
            if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }

        public override string ToString() => $"(normal:{normal_}, distance:{distance_:F2})";
    }
}
