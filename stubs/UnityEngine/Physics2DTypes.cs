// Stand-in for the value types of Unity's 2D physics: RaycastHit2D, ContactFilter2D, ContactPoint2D and Collision2D.
using System;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider == null ? null : collider.attachedRigidbody;
        /// <summary>
        /// Uses the collider's own transform even when it has an attached Rigidbody2D; Unity's
        /// RaycastHit2D.transform gives the rigidbody's transform first, so the two differ for a
        /// collider on a child of the body.
        /// </summary>
        public Transform transform => collider == null ? null : collider.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    [Serializable]
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public bool useDepth;
        public bool useOutsideDepth;
        public bool useNormalAngle;
        public bool useOutsideNormalAngle;
        public LayerMask layerMask;
        public float minDepth;
        public float maxDepth;
        public float minNormalAngle;
        public float maxNormalAngle;

        public const float NormalAngleUpperLimit = 359.9999f;

        public bool isFiltering => !useTriggers || useLayerMask || useDepth || useNormalAngle;

        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false; layerMask = -1;
            useDepth = false; useOutsideDepth = false; minDepth = float.NegativeInfinity; maxDepth = float.PositiveInfinity;
            useNormalAngle = false; useOutsideNormalAngle = false; minNormalAngle = 0f; maxNormalAngle = NormalAngleUpperLimit;
            return this;
        }

        public void SetLayerMask(LayerMask mask) { layerMask = mask; useLayerMask = true; }
        public void ClearLayerMask() => useLayerMask = false;
        public void SetDepth(float minDepth, float maxDepth) { this.minDepth = minDepth; this.maxDepth = maxDepth; useDepth = true; }
        public void ClearDepth() => useDepth = false;
        public void SetNormalAngle(float minNormalAngle, float maxNormalAngle) { this.minNormalAngle = minNormalAngle; this.maxNormalAngle = maxNormalAngle; useNormalAngle = true; }
        public void ClearNormalAngle() => useNormalAngle = false;

        public bool IsFilteringTrigger(Collider2D collider) => !useTriggers && collider.isTrigger;
        public bool IsFilteringLayerMask(GameObject obj) => useLayerMask && (layerMask.value & (1 << obj.layer)) == 0;

        public bool IsFilteringDepth(GameObject obj)
        {
            if (!useDepth) return false;
            var z = obj.transform.position.z;
            var inside = z >= Math.Min(minDepth, maxDepth) && z <= Math.Max(minDepth, maxDepth);
            return useOutsideDepth ? inside : !inside;
        }

        public bool IsFilteringNormalAngle(Vector2 normal)
        {
            if (!useNormalAngle) return false;
            var angle = Mathf.Repeat(Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg, 360f);
            var inside = angle >= minNormalAngle && angle <= maxNormalAngle;
            return useOutsideNormalAngle ? inside : !inside;
        }

        internal bool Filters(Collider2D c) => IsFilteringTrigger(c) || IsFilteringLayerMask(c.gameObject) || IsFilteringDepth(c.gameObject);
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public float normalImpulse { get; internal set; }
        public float tangentImpulse { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public bool enabled { get; internal set; }
    }

    // What a collision message tells one side: collider is the other side's, otherCollider this side's.
    public class Collision2D
    {
        internal ContactPoint2D[] contactList = new ContactPoint2D[0];

        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public bool enabled { get; internal set; } = true;
        /// <summary>
        /// Both gameObject and transform come from collider, and are null when it is null; Unity's
        /// Collision2D takes them from rigidbody when there is one, and from collider only
        /// otherwise.
        /// </summary>
        public GameObject gameObject => collider == null ? null : collider.gameObject;
        public Transform transform => collider == null ? null : collider.transform;
        public ContactPoint2D[] contacts => (ContactPoint2D[])contactList.Clone();
        public int contactCount => contactList.Length;
        public ContactPoint2D GetContact(int index) => contactList[index];

        public int GetContacts(ContactPoint2D[] contacts)
        {
            var n = Math.Min(contacts.Length, contactList.Length);
            Array.Copy(contactList, contacts, n);
            return n;
        }
    }
}
