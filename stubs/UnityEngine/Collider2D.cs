// Stand-in for UnityEngine.Collider2D and its kinds (circle, box, polygon, edge, capsule): each one holds its settings
// and gives its world-space shape (from its Transform) to Physics2D's queries and simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] bool m_UsedByEffector;
        [SerializeField] Vector2 m_Offset;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public bool usedByEffector { get => m_UsedByEffector; set => m_UsedByEffector = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        // The Rigidbody2D on this GameObject or the nearest parent; none means a static collider.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                if (gameObject == null) return null;
                for (var t = transform; t != null; t = t.parent)
                    foreach (var c in t.gameObject.components)
                        if (c is Rigidbody2D rb && rb != null) return rb;
                return null;
            }
        }

        // World-space bounds of the shape; z is the Transform's z, with no depth.
        public Bounds bounds
        {
            get
            {
                if (!Geometry2D.Aabb(WorldShape(0f), out var min, out var max)) return new Bounds(transform.position, Vector3.zero);
                var z = transform.position.z;
                var b = new Bounds();
                b.SetMinMax(new Vector3(min.x, min.y, z), new Vector3(max.x, max.y, z));
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point) => Geometry2D.Contains(WorldShape(Physics2D.defaultContactOffset), point);

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results) => Physics2D.OverlapCollider(this, contactFilter, results);
        public int OverlapCollider(ContactFilter2D contactFilter, List<Collider2D> results) => Physics2D.OverlapCollider(this, contactFilter, results);

        internal List<ShapePart> WorldShape(float skin)
        {
            var parts = new List<ShapePart>();
            if (gameObject != null) BuildShape(parts, skin);
            return parts;
        }

        internal virtual void BuildShape(List<ShapePart> parts, float skin) { }

        // How far the shape reaches from the Transform's origin, before scaling.
        internal virtual float LocalReach => 0f;

        // A circle around the world shape (grown by skin), for cheap rejection.
        internal void BoundingCircle(float skin, out Vector2 center, out float radius)
        {
            center = transform.position;
            var s = transform.lossyScale;
            radius = LocalReach * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) * 1.01f + skin + 1E-04f;
        }

        internal static float Reach(Vector2[] points, Vector2 offset) { var r = 0f; foreach (var p in points) r = Math.Max(r, (p + offset).magnitude); return r; }

        internal Vector2 World(Vector2 local) => transform.TransformPoint(new Vector3(local.x, local.y, 0f));
        internal float WorldScale { get { var s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }
        internal override float LocalReach => offset.magnitude + Math.Abs(m_Radius);

        internal override void BuildShape(List<ShapePart> parts, float skin)
        {
            var c = World(offset);
            parts.Add(ShapePart.Segment(c, c, m_Radius * WorldScale));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        [SerializeField] float m_EdgeRadius;
        [SerializeField] bool m_AutoTiling;

        public Vector2 size { get => m_Size; set => m_Size = value; }
        public float edgeRadius { get => m_EdgeRadius; set => m_EdgeRadius = value; }
        /// <summary>
        /// autoTiling is only stored here. Unity uses it to fit the box to a tiled sprite's size,
        /// but BuildShape always uses m_Size.
        /// </summary>
        public bool autoTiling { get => m_AutoTiling; set => m_AutoTiling = value; }
        internal override float LocalReach => offset.magnitude + m_Size.magnitude * 0.5f + Math.Abs(m_EdgeRadius);

        internal override void BuildShape(List<ShapePart> parts, float skin)
        {
            var h = m_Size * 0.5f;
            parts.Add(ShapePart.Polygon(new[]
            {
                World(offset + new Vector2(-h.x, -h.y)), World(offset + new Vector2(h.x, -h.y)),
                World(offset + new Vector2(h.x, h.y)), World(offset + new Vector2(-h.x, h.y)),
            }, m_EdgeRadius * WorldScale + skin));
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(0.5f, 1f);
        [SerializeField] CapsuleDirection2D m_Direction;

        public Vector2 size { get => m_Size; set => m_Size = value; }
        public CapsuleDirection2D direction { get => m_Direction; set => m_Direction = value; }
        internal override float LocalReach => offset.magnitude + Math.Max(Math.Abs(m_Size.x), Math.Abs(m_Size.y)) * 0.5f;

        internal override void BuildShape(List<ShapePart> parts, float skin)
        {
            var s = transform.lossyScale;
            float w = Math.Abs(m_Size.x * s.x), h = Math.Abs(m_Size.y * s.y);
            var vertical = m_Direction == CapsuleDirection2D.Vertical;
            var r = (vertical ? w : h) * 0.5f;
            var half = Math.Max((vertical ? h : w) * 0.5f - r, 0f);
            var c = World(offset);
            var axis = ((Vector2)(transform.rotation * (vertical ? Vector3.up : Vector3.right))).normalized;
            parts.Add(ShapePart.Segment(c - axis * half, c + axis * half, r));
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        // Without a sprite to trace, a new polygon collider is a regular pentagon of radius 0.5.
        // The paths are replaced, never changed in place, so a copied collider never shares edits.
        [SerializeField] Vector2[][] m_Paths = { DefaultPentagon() };

        static Vector2[] DefaultPentagon()
        {
            var pts = new Vector2[5];
            for (var i = 0; i < 5; i++) { var a = Mathf.PI / 2f + i * 2f * Mathf.PI / 5f; pts[i] = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * 0.5f; }
            return pts;
        }

        public Vector2[] points { get => m_Paths.Length > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; set => SetPath(0, value); }

        public int pathCount
        {
            get => m_Paths.Length;
            set { var p = new Vector2[value][]; for (var i = 0; i < value; i++) p[i] = i < m_Paths.Length ? m_Paths[i] : new Vector2[0]; m_Paths = p; }
        }

        public int GetTotalPointCount() { var n = 0; foreach (var p in m_Paths) n += p.Length; return n; }
        public Vector2[] GetPath(int index) => (Vector2[])m_Paths[index].Clone();
        internal override float LocalReach { get { var r = 0f; foreach (var p in m_Paths) r = Math.Max(r, Reach(p, offset)); return r; } }

        public void SetPath(int index, Vector2[] points)
        {
            var paths = (Vector2[][])m_Paths.Clone();
            if (index >= paths.Length) Array.Resize(ref paths, index + 1);
            for (var i = 0; i < paths.Length; i++) if (paths[i] == null) paths[i] = new Vector2[0];
            paths[index] = (Vector2[])points.Clone();
            m_Paths = paths;
        }

        public void SetPath(int index, List<Vector2> points) => SetPath(index, points.ToArray());

        internal override void BuildShape(List<ShapePart> parts, float skin)
        {
            foreach (var path in m_Paths)
            {
                if (path.Length == 0) continue;
                var pts = new Vector2[path.Length];
                for (var i = 0; i < pts.Length; i++) pts[i] = World(path[i] + offset);
                parts.Add(pts.Length < 3 ? ShapePart.Segment(pts[0], pts[pts.Length - 1], skin) : ShapePart.Polygon(pts, skin));
            }
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        [SerializeField] float m_EdgeRadius;

        public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = (Vector2[])value.Clone(); }
        public int pointCount => m_Points.Length;
        public int edgeCount => Math.Max(m_Points.Length - 1, 0);
        public float edgeRadius { get => m_EdgeRadius; set => m_EdgeRadius = value; }
        internal override float LocalReach => Reach(m_Points, offset) + Math.Abs(m_EdgeRadius);

        internal override void BuildShape(List<ShapePart> parts, float skin)
        {
            var r = m_EdgeRadius * WorldScale + skin;
            if (m_Points.Length == 1) { var p = World(m_Points[0] + offset); parts.Add(ShapePart.Segment(p, p, r)); }
            for (var i = 0; i + 1 < m_Points.Length; i++) parts.Add(ShapePart.Segment(World(m_Points[i] + offset), World(m_Points[i + 1] + offset), r));
        }
    }
}
