// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom: while enabled it adds its pan target
// (a GameObject named "PC2DPanTarget", placed at the camera) to the camera's targets, and the mouse wheel zooms
// between the start size divided by MaxZoomInAmount and multiplied by MaxZoomOutAmount. Drag and edge panning
// settings are held only. ControllerZoomFactor is not a stock member (the game's copy of the extension had it): held only.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DPanAndZoom : BasePC2D
    {
        public bool AllowZoom = true;
        public float MouseZoomSpeed = 10f;
        public float MaxZoomInAmount = 2f;
        public float MaxZoomOutAmount = 2f;
        public float ControllerZoomFactor = 1f;

        public bool AllowPan = true;
        public Vector2 DragPanSpeedMultiplier = new Vector2(1f, 1f);
        public Vector2 EdgesPanSpeed = new Vector2(2f, 2f);

        Transform panTarget;
        float startSize = -1f;

        protected virtual void OnEnable() => AddPanTarget();

        // Places the pan target at the camera and makes it a camera target (once the ProCamera2D is there).
        void AddPanTarget()
        {
            var cam = ProCamera2D;
            if (cam == null) return;
            if (panTarget == null) panTarget = new GameObject("PC2DPanTarget").transform;
            else if (cam.GetCameraTarget(panTarget) != null) return;
            var p = cam.transform.position;
            panTarget.position = new Vector3(p.x, p.y, panTarget.position.z);
            cam.AddCameraTarget(panTarget);
        }

        protected virtual void OnDisable()
        {
            var cam = ProCamera2D;
            if (cam != null && panTarget != null) cam.RemoveCameraTarget(panTarget);
        }

        protected virtual void Update()
        {
            if (panTarget == null) AddPanTarget();
            var gameCamera = GetComponent<Camera>();
            if (gameCamera == null) return;
            if (startSize < 0f) startSize = gameCamera.orthographicSize;
            float scroll = Input.mouseScrollDelta.y;
            if (!AllowZoom || scroll == 0f) return;
            // Unity's "Mouse ScrollWheel" axis is a tenth of the scroll delta.
            float size = gameCamera.orthographicSize - scroll * .1f * MouseZoomSpeed;
            size = Mathf.Clamp(size, startSize / MaxZoomInAmount, startSize * MaxZoomOutAmount);
            ProCamera2D.UpdateScreenSize(size);
        }
    }
}
