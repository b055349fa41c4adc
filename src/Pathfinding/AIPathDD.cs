/*
 * Walks its object along a path to destination at MaxSpeed while CanMove is set. Paths come from
 * the Seeker every RepathRate seconds (at once after ForceRepath); without an AstarPath in the
 * scene it walks straight. ReachedEndOfPath is true within endReachedDistance of the path's end,
 * measured in 2D. As A*'s AIBase, it starts with no destination (positive infinity) and stays put until given one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class AIPathDD : AIBaseDD, IPathfinder
    {
        [SerializeField] private float maxSpeed = 3f;

        [SerializeField] private float repathRate = 0.5f;

        [SerializeField] private float endReachedDistance = 0.2f;

        [SerializeField] private bool canMove = true;

        private Seeker seeker;
        private readonly List<Vector3> path = new List<Vector3>();
        private int waypoint;
        private float lastRepath = float.NegativeInfinity;

        public bool CanMove { get => canMove; set => canMove = value; }

        public float MaxSpeed { get => maxSpeed; set => maxSpeed = value; }

        public float RepathRate { get => repathRate; set => repathRate = value; }

        public Vector3 destination { get; set; } = Vector3.positiveInfinity;

        public bool ReachedEndOfPath { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            seeker = GetComponent<Seeker>();
            if (seeker == null)
            {
                seeker = gameObject.AddComponent<Seeker>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            clearPath();
        }

        public void ForceRepath()
        {
            lastRepath = float.NegativeInfinity;
        }

        /// <summary>Puts the object at the position at once; clearPath drops the path it was following.</summary>
        public void Teleport(Vector3 newPosition, bool clearPath = true)
        {
            tr.position = newPosition;
            if (clearPath)
            {
                this.clearPath();
            }
        }

        private void clearPath()
        {
            seeker?.CancelCurrentPathRequest();
            path.Clear();
            waypoint = 0;
            ReachedEndOfPath = false;
            ForceRepath();
        }

        public override void OnUpdate()
        {
            if (float.IsPositiveInfinity(destination.x))
            {
                ReachedEndOfPath = false;
                return;
            }

            if (Time.time - lastRepath >= repathRate)
            {
                searchPath();
            }

            Vector3 end = path.Count > 0 ? path[path.Count - 1] : destination;
            ReachedEndOfPath = Vector2.Distance(tr.position, end) <= endReachedDistance;
            if (!canMove || ReachedEndOfPath)
            {
                return;
            }

            Vector3 position = tr.position;
            float step = maxSpeed * Time.deltaTime;
            while (step > 0f)
            {
                Vector3 next = path.Count > 0 ? path[Mathf.Min(waypoint, path.Count - 1)] : destination;
                next.z = position.z;
                float distance = Vector2.Distance(position, next);
                if (distance > step)
                {
                    position += (next - position) / distance * step;
                    break;
                }

                position = next;
                step -= distance;
                if (path.Count == 0 || waypoint >= path.Count - 1)
                {
                    break;
                }

                waypoint++;
            }

            tr.position = position;
        }

        private void searchPath()
        {
            lastRepath = Time.time;
            if (AstarPath.active == null)
            {
                path.Clear();
                waypoint = 0;
                return;
            }

            seeker.StartPath(tr.position, destination, onPathComplete);
        }

        private void onPathComplete(Path p)
        {
            if (p.error)
            {
                return;
            }

            path.Clear();
            path.AddRange(p.vectorPath);
            // The first point is where the search started; walk on from the second.
            waypoint = path.Count > 1 ? 1 : 0;
        }

        /// <summary>Maps the interface's enabled property onto the component's own enabled flag.</summary>
        bool IPathfinder.enabled { get => base.enabled; set => base.enabled = value; }
    }
}
