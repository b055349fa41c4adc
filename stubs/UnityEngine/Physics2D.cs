// Stand-in for UnityEngine.Physics2D: queries (overlap, raycast, circle cast, linecast) computed from the shapes of the
// enabled colliders on active GameObjects, and a simple simulation step.
//
// Simulate(step) is Unity's own manual-simulation call, and this stand-in's hook for the player loop: the loop is to call
// it once per fixed step, after the FixedUpdate messages, when autoSimulation is on, e.g.
// `EngineLoop.PhysicsStep += () => { if (Physics2D.autoSimulation) Physics2D.Simulate(Time.fixedDeltaTime); };`.
// Gravity is Unity's default (0, -9.81): a top-down game's scenes set Physics2D.gravity to zero or gravityScale to 0.
// A step moves the Rigidbody2Ds (see Rigidbody2D), then finds the pairs of colliders that touch and raises
// OnTriggerEnter2D/Stay2D/Exit2D and OnCollisionEnter2D/Stay2D/Exit2D on both sides, as Unity decides which pairs
// report (a trigger pair needs a body that is not static; a collision pair needs a dynamic body, or a kinematic one with
// useFullKinematicContacts). Fast bodies are checked along their path, so they do not pass through thin colliders.
// Colliders do not push each other apart: contacts are reported, not resolved.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static bool callbacksOnDisable { get; set; } = true;
        public static bool autoSimulation { get; set; } = true;
        // Box2D's polygon skin: boxes, polygons and edges reach this far beyond their outline.
        public static float defaultContactOffset { get; set; } = 0.01f;

        static readonly int[] layerCollisionMasks = Enumerable.Repeat(-1, 32).ToArray();
        static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();

        // Transforms are read when needed, so there is nothing to sync.
        public static void SyncTransforms() { }

        static (int, int) PairKey(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore) ignoredPairs.Add(PairKey(collider1, collider2));
            else ignoredPairs.Remove(PairKey(collider1, collider2));
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) =>
            collider1 != null && collider2 != null && ignoredPairs.Contains(PairKey(collider1, collider2));

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { layerCollisionMasks[layer1] &= ~(1 << layer2); layerCollisionMasks[layer2] &= ~(1 << layer1); }
            else { layerCollisionMasks[layer1] |= 1 << layer2; layerCollisionMasks[layer2] |= 1 << layer1; }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (layerCollisionMasks[layer1] & (1 << layer2)) == 0;
        public static int GetLayerCollisionMask(int layer) => layerCollisionMasks[layer];
        public static void SetLayerCollisionMask(int layer, int layerMask) => layerCollisionMasks[layer] = layerMask;

        // ---- which colliders take part ----

        static bool Simulated(Collider2D c) { var rb = c.attachedRigidbody; return rb == null || rb.simulated; }

        internal static bool Usable(Collider2D c) =>
            c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && Simulated(c);

        // The colliders that queries see whose bounding circle reaches the box [min, max]; the Rigidbody2D check
        // (the costly one) comes last.
        static IEnumerable<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth, Vector2 min, Vector2 max)
        {
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled || (!queriesHitTriggers && c.isTrigger) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                if (!Reaches(c, min, max) || !Simulated(c)) continue;
                yield return c;
            }
        }

        static bool Reaches(Collider2D c, Vector2 min, Vector2 max)
        {
            c.BoundingCircle(defaultContactOffset, out var center, out var radius);
            var d = center - Vector2.Max(min, Vector2.Min(max, center));
            return d.sqrMagnitude <= radius * radius;
        }

        static List<Collider2D> Overlapping(List<ShapePart> query, int layerMask, float minDepth, float maxDepth)
        {
            var result = new List<Collider2D>();
            Geometry2D.Aabb(query, out var min, out var max);
            foreach (var c in Candidates(layerMask, minDepth, maxDepth, min, max))
                if (Geometry2D.Overlaps(c.WorldShape(defaultContactOffset), query)) result.Add(c);
            return result;
        }

        static int Fill<T>(List<T> found, T[] results)
        {
            var n = Math.Min(found.Count, results.Length);
            for (var i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        static List<ShapePart> Circle(Vector2 p, float r) => new List<ShapePart> { ShapePart.Segment(p, p, Math.Abs(r)) };

        static List<ShapePart> Box(Vector2 center, Vector2 size, float angle)
        {
            var rot = Quaternion.Euler(0f, 0f, angle);
            var h = size * 0.5f;
            Vector2 P(float x, float y) => center + (Vector2)(rot * new Vector3(x, y, 0f));
            return new List<ShapePart> { ShapePart.Polygon(new[] { P(-h.x, -h.y), P(h.x, -h.y), P(h.x, h.y), P(-h.x, h.y) }, 0f) };
        }

        static List<ShapePart> Area(Vector2 a, Vector2 b)
        {
            Vector2 min = Vector2.Min(a, b), max = Vector2.Max(a, b);
            return new List<ShapePart> { ShapePart.Polygon(new[] { min, new Vector2(max.x, min.y), max, new Vector2(min.x, max.y) }, 0f) };
        }

        // ---- overlap queries ----

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Overlapping(Circle(point, 0f), layerMask, minDepth, maxDepth).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Overlapping(Circle(point, 0f), layerMask, minDepth, maxDepth).ToArray();
        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Fill(Overlapping(Circle(point, 0f), layerMask, minDepth, maxDepth), results);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Overlapping(Circle(point, radius), layerMask, minDepth, maxDepth).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Overlapping(Circle(point, radius), layerMask, minDepth, maxDepth).ToArray();
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Fill(Overlapping(Circle(point, radius), layerMask, minDepth, maxDepth), results);

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Overlapping(Box(point, size, angle), layerMask, minDepth, maxDepth).FirstOrDefault();
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Overlapping(Box(point, size, angle), layerMask, minDepth, maxDepth).ToArray();
        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Fill(Overlapping(Box(point, size, angle), layerMask, minDepth, maxDepth), results);

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Overlapping(Area(pointA, pointB), layerMask, minDepth, maxDepth).FirstOrDefault();
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Overlapping(Area(pointA, pointB), layerMask, minDepth, maxDepth).ToArray();
        public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Fill(Overlapping(Area(pointA, pointB), layerMask, minDepth, maxDepth), results);

        // Every other collider that overlaps the given one and passes the filter.
        static List<Collider2D> OverlappingCollider(Collider2D collider, ContactFilter2D filter)
        {
            var result = new List<Collider2D>();
            if (collider == null) return result;
            var query = collider.WorldShape(defaultContactOffset);
            if (!Geometry2D.Aabb(query, out var min, out var max)) return result;
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == collider || c == null || !c.enabled || filter.Filters(c) || !Reaches(c, min, max) || !Simulated(c)) continue;
                if (Geometry2D.Overlaps(c.WorldShape(defaultContactOffset), query)) result.Add(c);
            }
            return result;
        }

        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, Collider2D[] results) => Fill(OverlappingCollider(collider, contactFilter), results);

        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(OverlappingCollider(collider, contactFilter));
            return results.Count;
        }

        // ---- casts ----

        // Hits of a circle of the given radius (0: a ray) moved from origin along direction, nearest first. A zero
        // direction finds the colliders at the origin.
        static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            var d = direction.normalized;
            var len = Math.Max(distance, 0f);
            radius = Math.Abs(radius);
            var hits = new List<RaycastHit2D>();
            Vector2 min = Vector2.negativeInfinity, max = Vector2.positiveInfinity;
            if (!float.IsPositiveInfinity(len)) Geometry2D.Aabb(new List<ShapePart> { ShapePart.Segment(origin, origin + d * len, radius) }, out min, out max);
            foreach (var c in Candidates(layerMask, minDepth, maxDepth, min, max))
            {
                if (!Geometry2D.Ray(c.WorldShape(defaultContactOffset), origin, d, len, radius, out var t, out var n)) continue;
                if (t == 0f && !queriesStartInColliders) continue;
                var centroid = origin + d * t;
                hits.Add(new RaycastHit2D
                {
                    collider = c, distance = t, normal = n, centroid = centroid, point = t == 0f ? centroid : centroid - n * radius,
                    fraction = len > 0f && !float.IsPositiveInfinity(len) ? t / len : 0f,
                });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Cast(origin, 0f, direction, distance, layerMask, minDepth, maxDepth).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Cast(origin, 0f, direction, distance, layerMask, minDepth, maxDepth).ToArray();
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Fill(Cast(origin, 0f, direction, distance, layerMask, minDepth, maxDepth), results);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Cast(origin, radius, direction, distance, layerMask, minDepth, maxDepth).FirstOrDefault();
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Cast(origin, radius, direction, distance, layerMask, minDepth, maxDepth).ToArray();
        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Fill(Cast(origin, radius, direction, distance, layerMask, minDepth, maxDepth), results);

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Cast(start, 0f, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth).FirstOrDefault();
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Cast(start, 0f, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth).ToArray();

        // ---- simulation ----

        sealed class Entry
        {
            public Collider2D c;
            public Rigidbody2D rb;
            public Vector2 min, max, moved;
            List<ShapePart> shapeField;
            float sizeField;

            public List<ShapePart> shape
            {
                get
                {
                    if (shapeField != null) return shapeField;
                    shapeField = c.WorldShape(defaultContactOffset);
                    Geometry2D.Aabb(shapeField, out var lo, out var hi);
                    sizeField = Math.Max(Math.Min(hi.x - lo.x, hi.y - lo.y), 0.01f);
                    return shapeField;
                }
            }

            public float size { get { _ = shape; return sizeField; } }
        }

        struct Contact
        {
            public Collider2D a, b;
            public bool trigger;
            public Vector2 point, normal; // normal from a towards b
            public float separation;
        }

        static Dictionary<(int, int), Contact> touching = new Dictionary<(int, int), Contact>();

        public static bool Simulate(float step)
        {
            if (step <= 0f) return false;
            var moved = new Dictionary<Rigidbody2D, Vector2>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb != null && rb.gameObject != null && rb.gameObject.activeInHierarchy) moved[rb] = rb.Step(step);

            var entries = new List<Entry>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!Usable(c)) continue;
                var e = new Entry { c = c, rb = c.attachedRigidbody };
                if (e.rb != null) moved.TryGetValue(e.rb, out e.moved);
                c.BoundingCircle(defaultContactOffset, out var center, out var radius);
                Vector2 min = center - new Vector2(radius, radius), max = center + new Vector2(radius, radius);
                e.min = Vector2.Min(min, min - e.moved); e.max = Vector2.Max(max, max - e.moved);
                entries.Add(e);
            }
            entries.Sort((x, y) => x.min.x.CompareTo(y.min.x));

            var now = new Dictionary<(int, int), Contact>();
            for (var i = 0; i < entries.Count; i++)
                for (var j = i + 1; j < entries.Count && entries[j].min.x <= entries[i].max.x; j++)
                {
                    Entry x = entries[i], y = entries[j];
                    if (x.min.y > y.max.y || x.max.y < y.min.y) continue;
                    if (!Reports(x, y, out var trigger)) continue;
                    if (Touch(x, y, out var contact)) { contact.trigger = trigger; now[PairKey(x.c, y.c)] = contact; }
                }

            var previous = touching;
            touching = now;
            foreach (var kv in previous)
                if (!now.ContainsKey(kv.Key) && (callbacksOnDisable || Usable(kv.Value.a) && Usable(kv.Value.b)))
                    Raise(kv.Value, kv.Value.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", true);
            foreach (var kv in now)
            {
                var known = previous.ContainsKey(kv.Key);
                Raise(kv.Value, kv.Value.trigger ? (known ? "OnTriggerStay2D" : "OnTriggerEnter2D") : (known ? "OnCollisionStay2D" : "OnCollisionEnter2D"), false);
            }
            return true;
        }

        static RigidbodyType2D TypeOf(Rigidbody2D rb) => rb == null ? RigidbodyType2D.Static : rb.bodyType;

        static bool Reports(Entry x, Entry y, out bool trigger)
        {
            trigger = x.c.isTrigger || y.c.isTrigger;
            if (x.rb != null && x.rb == y.rb) return false;
            if ((layerCollisionMasks[x.c.gameObject.layer] & (1 << y.c.gameObject.layer)) == 0) return false;
            if (ignoredPairs.Contains(PairKey(x.c, y.c))) return false;
            RigidbodyType2D tx = TypeOf(x.rb), ty = TypeOf(y.rb);
            if (tx == RigidbodyType2D.Static && ty == RigidbodyType2D.Static) return false;
            if (trigger || tx == RigidbodyType2D.Dynamic || ty == RigidbodyType2D.Dynamic) return true;
            return tx == RigidbodyType2D.Kinematic && x.rb.useFullKinematicContacts || ty == RigidbodyType2D.Kinematic && y.rb.useFullKinematicContacts;
        }

        // Touching at the end of the step, or somewhere along the way for bodies that moved far for their size.
        static bool Touch(Entry x, Entry y, out Contact contact)
        {
            contact = new Contact { a = x.c, b = y.c };
            if (Geometry2D.Overlaps(x.shape, y.shape, out contact.point, out contact.normal, out contact.separation)) return true;
            var rel = x.moved - y.moved;
            var samples = (int)Math.Min(Math.Ceiling(rel.magnitude / (0.5f * Math.Min(x.size, y.size))), 32);
            for (var k = 0; k < samples; k++)
            {
                var back = -rel * (1f - (float)k / samples);
                var shape = x.shape.Select(p => p.Moved(back)).ToList();
                if (Geometry2D.Overlaps(shape, y.shape, out contact.point, out contact.normal, out contact.separation)) return true;
            }
            return false;
        }

        static void Raise(Contact t, string message, bool exit)
        {
            bool aliveA = t.a != null, aliveB = t.b != null;
            if (t.trigger)
            {
                if (aliveA) Send(t.a, message, t.b);
                if (aliveB) Send(t.b, message, t.a);
                return;
            }
            if (aliveA) Send(t.a, message, MakeCollision(t.a, t.b, t, -t.normal, exit));
            if (aliveB) Send(t.b, message, MakeCollision(t.b, t.a, t, t.normal, exit));
        }

        static Collision2D MakeCollision(Collider2D self, Collider2D other, Contact t, Vector2 normal, bool exit)
        {
            Rigidbody2D rbSelf = self.attachedRigidbody, rbOther = other == null ? null : other.attachedRigidbody;
            var rel = (rbSelf == null ? Vector2.zero : rbSelf.velocity) - (rbOther == null ? Vector2.zero : rbOther.velocity);
            var collision = new Collision2D { collider = other, otherCollider = self, rigidbody = rbOther, otherRigidbody = rbSelf, relativeVelocity = rel };
            if (!exit)
                collision.contactList = new[]
                {
                    new ContactPoint2D
                    {
                        point = t.point, normal = normal, separation = t.separation, relativeVelocity = rel, enabled = true,
                        collider = other, otherCollider = self, rigidbody = rbOther, otherRigidbody = rbSelf,
                    },
                };
            return collision;
        }

        // Unity sends the message to every MonoBehaviour (enabled or not) on the collider's GameObject, and on its
        // Rigidbody2D's GameObject when that is another one.
        static void Send(Collider2D self, string message, object argument)
        {
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
            {
                if (go == null) continue;
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb == null) continue;
                    var m = FindMessage(mb.GetType(), message, argument.GetType());
                    if (m == null) continue;
                    try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { argument }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMessage(Type type, string name, Type argument)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name &&
                    (m.GetParameters().Length == 0 || m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argument)));
            return messages[(type, name)] = found;
        }
    }
}
