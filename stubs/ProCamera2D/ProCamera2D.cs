// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2D: a 2D camera (on the Camera's object) that follows
// the weighted average of its targets on the XY plane, with follow smoothness, kept inside the numeric
// boundaries, and whose zoom (the camera's orthographic size) can be eased to a new size. Draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public float HorizontalFollowSmoothness = .15f;
        public float VerticalFollowSmoothness = .15f;
        /// <summary>When the camera moves by itself; ManualUpdate leaves it to calls of Move (the game's UnscaledCameraTick).</summary>
        public UpdateType UpdateType = UpdateType.LateUpdate;

        Camera gameCamera;
        Vector3 targetPosition;
        float zoomFrom, zoomTo, zoomDuration, zoomElapsed = -1f;
        EaseType zoomEase;

        Camera GameCamera => gameCamera != null ? gameCamera : gameCamera = GetComponent<Camera>();

        /// <summary>The weighted average of the targets' positions (offsets included), where the camera is heading.</summary>
        public Vector3 CameraTargetPosition => targetPosition;

        /// <summary>Width and height of the view in world units.</summary>
        public Vector2 ScreenSizeInWorldCoordinates
        {
            get
            {
                var cam = GameCamera;
                if (cam == null) return Vector2.zero;
                float h = cam.orthographicSize * 2f;
                return new Vector2(h * cam.aspect, h);
            }
        }

        protected virtual void Awake()
        {
            targetPosition = transform.position;
            ComputeTargetPosition();
        }

        protected virtual void LateUpdate() { if (UpdateType == UpdateType.LateUpdate) Move(Time.deltaTime); }

        protected virtual void FixedUpdate() { if (UpdateType == UpdateType.FixedUpdate) Move(Time.fixedDeltaTime); }

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        internal CameraTarget GetCameraTarget(Transform targetTransform) => CameraTargets.Find(t => t.TargetTransform == targetTransform);

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f) => CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);

        public void RemoveAllCameraTargets(float duration = 0f) => CameraTargets.Clear();

        /// <summary>Eases the camera's orthographic size to newSize over duration seconds (at once when 0).</summary>
        public void UpdateScreenSize(float newSize, float duration = 0f, EaseType easeType = EaseType.EaseInOut)
        {
            var cam = GameCamera;
            if (cam == null) return;
            if (duration <= 0f) { cam.orthographicSize = newSize; zoomElapsed = -1f; return; }
            zoomFrom = cam.orthographicSize; zoomTo = newSize; zoomDuration = duration; zoomElapsed = 0f; zoomEase = easeType;
        }

        /// <summary>Moves the camera one step of deltaTime toward its targets (called each LateUpdate, or by hand).</summary>
        public void Move(float deltaTime)
        {
            if (zoomElapsed >= 0f && GameCamera != null)
            {
                zoomElapsed += deltaTime;
                float t = Mathf.Clamp01(zoomElapsed / zoomDuration);
                GameCamera.orthographicSize = Utils.EaseFromTo(zoomFrom, zoomTo, t, zoomEase);
                if (t >= 1f) zoomElapsed = -1f;
            }

            if (!ComputeTargetPosition()) return;
            var pos = transform.position;
            pos.x = Approach(pos.x, targetPosition.x, HorizontalFollowSmoothness, deltaTime);
            pos.y = Approach(pos.y, targetPosition.y, VerticalFollowSmoothness, deltaTime);

            var boundaries = GetComponent<ProCamera2DNumericBoundaries>();
            if (boundaries != null && boundaries.enabled) pos = boundaries.Clamp(pos, ScreenSizeInWorldCoordinates * .5f);
            transform.position = pos;
        }

        bool ComputeTargetPosition()
        {
            float sumX = 0f, sumY = 0f, sumZ = 0f, weightX = 0f, weightY = 0f;
            int count = 0;
            foreach (var target in CameraTargets)
            {
                if (target == null || target.TargetTransform == null) continue;
                var p = target.TargetTransform.position;
                sumX += (p.x + target.TargetOffset.x) * target.TargetInfluenceH; weightX += target.TargetInfluenceH;
                sumY += (p.y + target.TargetOffset.y) * target.TargetInfluenceV; weightY += target.TargetInfluenceV;
                sumZ += p.z; count++;
            }
            if (count == 0) return false;
            targetPosition = new Vector3(weightX > 0f ? sumX / weightX : transform.position.x, weightY > 0f ? sumY / weightY : transform.position.y, sumZ / count);
            return true;
        }

        // Exponential approach: with smoothness s, about 63% of the gap is closed in s seconds; 0 snaps.
        static float Approach(float from, float to, float smoothness, float deltaTime)
        {
            if (smoothness <= 0f) return to;
            return from + (to - from) * (1f - (float)System.Math.Exp(-deltaTime / smoothness));
        }
    }
}
