// Stand-in for UnityEngine.Rigidbody2D: a body that holds its settings and velocity; Physics2D.Simulate moves it
// (dynamic bodies with gravity, forces and drag; kinematic bodies with their velocity; MovePosition on the next step).
// Its position and rotation are the Transform's.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType;
        [SerializeField] bool m_Simulated = true;
        [SerializeField] bool m_UseFullKinematicContacts;
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_LinearDrag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] RigidbodyConstraints2D m_Constraints;
        [SerializeField] CollisionDetectionMode2D m_CollisionDetection;
        [SerializeField] RigidbodyInterpolation2D m_Interpolate;

        Vector2 velocityField;
        float angularVelocityField;
        Vector2 force;
        Vector2? movePosition;
        float? moveRotation;

        public RigidbodyType2D bodyType { get => m_BodyType; set => m_BodyType = value; }
        public bool isKinematic { get => m_BodyType == RigidbodyType2D.Kinematic; set => m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public bool simulated { get => m_Simulated; set => m_Simulated = value; }
        public bool useFullKinematicContacts { get => m_UseFullKinematicContacts; set => m_UseFullKinematicContacts = value; }
        public float mass { get => m_Mass; set => m_Mass = Math.Max(value, 0.0001f); }
        public float drag { get => m_LinearDrag; set => m_LinearDrag = value; }
        public float angularDrag { get => m_AngularDrag; set => m_AngularDrag = value; }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        public RigidbodyConstraints2D constraints { get => m_Constraints; set => m_Constraints = value; }
        public bool freezeRotation { get => (m_Constraints & RigidbodyConstraints2D.FreezeRotation) != 0; set => m_Constraints = value ? m_Constraints | RigidbodyConstraints2D.FreezeRotation : m_Constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        public CollisionDetectionMode2D collisionDetectionMode { get => m_CollisionDetection; set => m_CollisionDetection = value; }
        public RigidbodyInterpolation2D interpolation { get => m_Interpolate; set => m_Interpolate = value; }

        public Vector2 velocity { get => m_BodyType == RigidbodyType2D.Static ? Vector2.zero : velocityField; set { if (m_BodyType != RigidbodyType2D.Static) velocityField = value; } }
        public float angularVelocity { get => m_BodyType == RigidbodyType2D.Static ? 0f : angularVelocityField; set { if (m_BodyType != RigidbodyType2D.Static) angularVelocityField = value; } }

        public Vector2 position
        {
            // Reads and writes straight through the Transform, so a Transform change shows here at
            // once; in Unity the body keeps its own position, synced with the Transform around the
            // physics step.
            get => transform.position;
            set { var z = transform.position.z; transform.position = new Vector3(value.x, value.y, z); }
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        public void MovePosition(Vector2 position) => movePosition = position;
        public void MoveRotation(float angle) => moveRotation = angle;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocityField += force / m_Mass;
            else this.force += force;
        }


        // One step of the simulation; returns how far the body moved.
        internal Vector2 Step(float dt)
        {
            var start = position;
            if (m_BodyType == RigidbodyType2D.Static || !m_Simulated) { movePosition = null; moveRotation = null; force = Vector2.zero; return Vector2.zero; }
            if (m_BodyType == RigidbodyType2D.Dynamic)
            {
                velocityField += (Physics2D.gravity * m_GravityScale + force / m_Mass) * dt;
                velocityField *= 1f / (1f + dt * m_LinearDrag);
                angularVelocityField *= 1f / (1f + dt * m_AngularDrag);
            }
            force = Vector2.zero;
            if ((m_Constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocityField.x = 0f;
            if ((m_Constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocityField.y = 0f;
            if ((m_Constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocityField = 0f;

            var target = movePosition ?? start + velocityField * dt;
            movePosition = null;
            if (target != start) position = target;
            var angle = moveRotation ?? (angularVelocityField != 0f ? rotation + angularVelocityField * dt : (float?)null);
            moveRotation = null;
            if (angle.HasValue) rotation = angle.Value;
            return position - start;
        }
    }
}
