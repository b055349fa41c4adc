// Stand-in for Pathfinding.Seeker: the component that requests a unit's paths. A new request cancels the
// pending one, whose callback then never runs.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        public OnPathDelegate pathCallback;

        Path current;

        public Path GetCurrentPath() => current;

        public bool IsDone() => current == null || current.IsDone();

        public void CancelCurrentPathRequest()
        {
            if (current != null && !current.IsDone()) current.FailWithError("Canceled by script (Seeker.CancelCurrentPathRequest)");
            current = null;
        }

        public Path StartPath(Vector3 start, Vector3 end) => StartPath(start, end, null);

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback) => StartPath(ABPath.Construct(start, end), callback);

        public Path StartPath(Path p, OnPathDelegate callback = null)
        {
            CancelCurrentPathRequest();
            current = p;
            var onDone = callback ?? pathCallback;
            // The callback gets the path as computed: unlike the real Seeker, this stub runs no
            // modifiers attached to the GameObject on the path before the callback.
            p.callback += done => { if (done == current && this != null) onDone?.Invoke(done); };
            AstarPath.StartPath(p);
            return p;
        }
    }
}
