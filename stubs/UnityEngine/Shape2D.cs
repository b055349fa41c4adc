// Part of the stand-in for Unity's 2D physics: the world-space geometry of a collider and the tests on it.
// A shape is a list of parts; a part is a core (a point, a segment, or a filled polygon) grown by a radius.
// Circles and capsules are a point or a segment with a radius, boxes and polygons a filled polygon, edges segments.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal struct ShapePart
    {
        public Vector2 a, b;      // the segment core (a == b for a circle); unused for polygons
        public Vector2[] poly;    // the filled polygon core, or null
        public float r;

        public static ShapePart Segment(Vector2 a, Vector2 b, float r) => new ShapePart { a = a, b = b, r = r };
        public static ShapePart Polygon(Vector2[] pts, float r) => new ShapePart { poly = pts, r = r, a = pts.Length > 0 ? pts[0] : default, b = pts.Length > 0 ? pts[0] : default };

        public ShapePart Moved(Vector2 d)
        {
            var p = this;
            p.a += d; p.b += d;
            if (poly != null) { p.poly = new Vector2[poly.Length]; for (var i = 0; i < poly.Length; i++) p.poly[i] = poly[i] + d; }
            return p;
        }

        public void Extend(ref Vector2 min, ref Vector2 max)
        {
            if (poly == null) { Grow(a, ref min, ref max); Grow(b, ref min, ref max); }
            else foreach (var p in poly) Grow(p, ref min, ref max);
        }

        void Grow(Vector2 p, ref Vector2 min, ref Vector2 max)
        {
            min = Vector2.Min(min, p - new Vector2(r, r));
            max = Vector2.Max(max, p + new Vector2(r, r));
        }
    }

    internal static class Geometry2D
    {
        const float Touch = 1E-06f;

        public static bool Aabb(List<ShapePart> parts, out Vector2 min, out Vector2 max)
        {
            min = Vector2.positiveInfinity; max = Vector2.negativeInfinity;
            foreach (var p in parts) p.Extend(ref min, ref max);
            return parts.Count > 0;
        }

        public static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a; var len2 = ab.sqrMagnitude;
            if (len2 < 1e-20f) return a;
            var t = Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2);
            return a + ab * t;
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        // Distance between segments [a0,a1] and [b0,b1] with the closest points; 0 when they cross.
        public static float SegmentDistance(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1, out Vector2 pa, out Vector2 pb)
        {
            Vector2 r = a1 - a0, s = b1 - b0;
            var denom = Cross(r, s);
            if (Math.Abs(denom) > 1e-12f)
            {
                var t = Cross(b0 - a0, s) / denom; var u = Cross(b0 - a0, r) / denom;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f) { pa = pb = a0 + r * t; return 0f; }
            }
            var best = float.PositiveInfinity; pa = a0; pb = b0;
            Consider(a0, ClosestOnSegment(a0, b0, b1), false, ref best, ref pa, ref pb);
            Consider(a1, ClosestOnSegment(a1, b0, b1), false, ref best, ref pa, ref pb);
            Consider(b0, ClosestOnSegment(b0, a0, a1), true, ref best, ref pa, ref pb);
            Consider(b1, ClosestOnSegment(b1, a0, a1), true, ref best, ref pa, ref pb);
            return best;
        }

        static void Consider(Vector2 p, Vector2 q, bool swapped, ref float best, ref Vector2 pa, ref Vector2 pb)
        {
            var d = (p - q).magnitude;
            if (d >= best) return;
            best = d;
            if (swapped) { pa = q; pb = p; } else { pa = p; pb = q; }
        }

        public static bool InsidePolygon(Vector2 p, Vector2[] poly)
        {
            var inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                Vector2 a = poly[i], b = poly[j];
                if (a.y > p.y != b.y > p.y && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }

        // Distance between the cores of two parts, with the closest points (equal when the cores overlap).
        public static float CoreDistance(in ShapePart x, in ShapePart y, out Vector2 px, out Vector2 py)
        {
            if (x.poly == null && y.poly == null) return SegmentDistance(x.a, x.b, y.a, y.b, out px, out py);
            if (x.poly == null) return SegmentToPolygon(x.a, x.b, y.poly, out px, out py);
            if (y.poly == null) return SegmentToPolygon(y.a, y.b, x.poly, out py, out px);
            if (y.poly.Length > 0 && InsidePolygon(y.poly[0], x.poly)) { px = py = y.poly[0]; return 0f; }
            if (x.poly.Length > 0 && InsidePolygon(x.poly[0], y.poly)) { px = py = x.poly[0]; return 0f; }
            var best = float.PositiveInfinity; px = x.a; py = y.a;
            for (var i = 0; i < y.poly.Length; i++)
            {
                var d = SegmentToPolygon(y.poly[i], y.poly[(i + 1) % y.poly.Length], x.poly, out var qy, out var qx);
                if (d < best) { best = d; px = qx; py = qy; if (d == 0f) break; }
            }
            return best;
        }

        static float SegmentToPolygon(Vector2 a, Vector2 b, Vector2[] poly, out Vector2 ps, out Vector2 pp)
        {
            if (InsidePolygon(a, poly)) { ps = pp = a; return 0f; }
            var best = float.PositiveInfinity; ps = a; pp = poly.Length > 0 ? poly[0] : a;
            for (var i = 0; i < poly.Length; i++)
            {
                var d = SegmentDistance(a, b, poly[i], poly[(i + 1) % poly.Length], out var qa, out var qb);
                if (d < best) { best = d; ps = qa; pp = qb; if (d == 0f) break; }
            }
            return best;
        }

        // Whether two shapes overlap (touching counts); on success gives a contact point, the normal from x to y and
        // the separation (negative when they overlap).
        public static bool Overlaps(List<ShapePart> xs, List<ShapePart> ys, out Vector2 point, out Vector2 normal, out float separation)
        {
            point = normal = default; separation = float.PositiveInfinity;
            var found = false;
            foreach (var x in xs)
                foreach (var y in ys)
                {
                    var d = CoreDistance(x, y, out var px, out var py);
                    var sep = d - x.r - y.r;
                    if (sep > Touch || sep >= separation) continue;
                    found = true; separation = sep;
                    if (d > 1e-6f) { normal = (py - px) / d; point = (px + normal * x.r + py - normal * y.r) * 0.5f; }
                    else { normal = (Center(y) - Center(x)).normalized; if (normal == Vector2.zero) normal = Vector2.up; point = px; }
                }
            return found;
        }

        public static bool Overlaps(List<ShapePart> xs, List<ShapePart> ys)
        {
            foreach (var x in xs)
                foreach (var y in ys)
                    if (CoreDistance(x, y, out _, out _) - x.r - y.r <= Touch) return true;
            return false;
        }

        static Vector2 Center(in ShapePart p)
        {
            if (p.poly == null) return (p.a + p.b) * 0.5f;
            var c = Vector2.zero; foreach (var v in p.poly) c += v;
            return p.poly.Length > 0 ? c / p.poly.Length : c;
        }

        public static bool Contains(List<ShapePart> parts, Vector2 p)
        {
            var pt = ShapePart.Segment(p, p, 0f);
            foreach (var x in parts) if (CoreDistance(x, pt, out _, out _) <= x.r + Touch) return true;
            return false;
        }

        // First point where a ray from o along unit direction d, within length len, meets the shape grown by extra
        // (a circle cast of that radius). A ray that starts inside hits at 0 with the normal against the ray.
        public static bool Ray(List<ShapePart> parts, Vector2 o, Vector2 d, float len, float extra, out float t, out Vector2 normal)
        {
            t = float.PositiveInfinity; normal = -d;
            var hit = false;
            foreach (var part in parts)
            {
                var r = part.r + extra;
                if (RayPart(part, r, o, d, len, out var pt, out var pn) && pt < t) { t = pt; normal = pn; hit = true; }
            }
            return hit;
        }

        static bool RayPart(in ShapePart p, float r, Vector2 o, Vector2 d, float len, out float t, out Vector2 n)
        {
            t = float.PositiveInfinity; n = -d;
            var origin = ShapePart.Segment(o, o, 0f);
            if (CoreDistance(p, origin, out _, out _) <= r) { t = 0f; return true; }
            if (d == Vector2.zero) return false;
            if (p.poly == null)
            {
                RayCapsule(p.a, p.b, r, o, d, len, ref t, ref n);
            }
            else
            {
                RayPolygon(p.poly, o, d, len, ref t, ref n);
                if (r > 0f) for (var i = 0; i < p.poly.Length; i++) RayCapsule(p.poly[i], p.poly[(i + 1) % p.poly.Length], r, o, d, len, ref t, ref n);
            }
            return !float.IsPositiveInfinity(t);
        }

        static void RayCapsule(Vector2 a, Vector2 b, float r, Vector2 o, Vector2 d, float len, ref float t, ref Vector2 n)
        {
            RayCircle(a, r, o, d, len, ref t, ref n);
            if ((b - a).sqrMagnitude < 1e-20f) return;
            RayCircle(b, r, o, d, len, ref t, ref n);
            if (r <= 0f) { RaySegment(a, b, o, d, len, ref t, ref n); return; }
            var side = Vector2.Perpendicular((b - a).normalized) * r;
            RayPolygon(new[] { a + side, b + side, b - side, a - side }, o, d, len, ref t, ref n);
        }

        static void RayCircle(Vector2 c, float r, Vector2 o, Vector2 d, float len, ref float t, ref Vector2 n)
        {
            if (r <= 0f) return;
            var m = o - c;
            var bq = Vector2.Dot(m, d); var cq = m.sqrMagnitude - r * r;
            var disc = bq * bq - cq;
            if (disc < 0f) return;
            var hit = -bq - (float)Math.Sqrt(disc);
            if (hit < 0f || hit > len || hit >= t) return;
            t = hit; n = (o + d * hit - c) / r;
        }

        static void RayPolygon(Vector2[] poly, Vector2 o, Vector2 d, float len, ref float t, ref Vector2 n)
        {
            for (var i = 0; i < poly.Length; i++) RaySegment(poly[i], poly[(i + 1) % poly.Length], o, d, len, ref t, ref n);
        }

        static void RaySegment(Vector2 a, Vector2 b, Vector2 o, Vector2 d, float len, ref float t, ref Vector2 n)
        {
            var e = b - a;
            var denom = Cross(d, e);
            if (Math.Abs(denom) < 1e-12f) return;
            var hit = Cross(a - o, e) / denom; var u = Cross(a - o, d) / denom;
            if (hit < 0f || hit > len || u < 0f || u > 1f || hit >= t) return;
            t = hit;
            n = Vector2.Perpendicular(e).normalized;
            if (Vector2.Dot(n, d) > 0f) n = -n;
        }
    }
}
