// Stand-in for UnityEngine.Bounds: an axis-aligned box (center and extents), computed for real.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 center_, extents_;

        public Bounds(Vector3 center, Vector3 size) { center_ = center; extents_ = size * 0.5f; }

        public Vector3 center { get => center_; set => center_ = value; }
        public Vector3 extents { get => extents_; set => extents_ = value; }
        public Vector3 size { get => extents_ * 2f; set => extents_ = value * 0.5f; }
        public Vector3 min { get => center_ - extents_; set => SetMinMax(value, max); }
        public Vector3 max { get => center_ + extents_; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 min, Vector3 max) { extents_ = (max - min) * 0.5f; center_ = min + extents_; }
        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        public void Encapsulate(Bounds b) { Encapsulate(b.center - b.extents); Encapsulate(b.center + b.extents); }
        public void Expand(float amount) { amount *= 0.5f; extents_ += new Vector3(amount, amount, amount); }
        public void Expand(Vector3 amount) => extents_ += amount * 0.5f;

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }

        public bool Intersects(Bounds b)
        {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
        }

        public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
        public float SqrDistance(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude;

        // Slab test; distance is 0 when the origin is inside.
        public bool IntersectRay(Ray ray) => IntersectRay(ray, out _);

        public bool IntersectRay(Ray ray, out float distance)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
            for (var i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            distance = Math.Max(tmin, 0f);
            return tmax >= Math.Max(tmin, 0f);
        }

        public static bool operator ==(Bounds a, Bounds b) => a.center_ == b.center_ && a.extents_ == b.extents_;
        public static bool operator !=(Bounds a, Bounds b) => !(a == b);
        public bool Equals(Bounds o) => center_.Equals(o.center_) && extents_.Equals(o.extents_);
        public override bool Equals(object o) => o is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(center_, extents_);
        public override string ToString() => $"Center: {center_}, Extents: {extents_}";
    }
}
