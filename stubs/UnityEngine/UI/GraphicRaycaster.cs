// Stand-in for UnityEngine.UI.GraphicRaycaster: finds the raycast-target graphics of its canvas whose rectangle holds
// a screen point (overlay canvases map world units to pixels; others go through the canvas camera).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }

        Canvas canvas => GetComponent<Canvas>();
        public override int sortOrderPriority => canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : base.sortOrderPriority;
        public override int renderOrderPriority => canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.rootCanvas.sortingOrder : base.renderOrderPriority;
        public override Camera eventCamera => canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.renderMode == RenderMode.WorldSpace && canvas.worldCamera == null ? Camera.main : canvas.worldCamera;

        /// <summary>
        /// Unlike Unity's raycaster, this stub ignores blockingObjects and ignoreReversedGraphics.
        /// It gives each hit the graphic's index in the child search as its depth, not its drawn
        /// depth, and it does not sort hits front to back.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var c = canvas;
            if (c == null) return;
            c.rootCanvas.FitToScreen();
            var cam = eventCamera;
            var graphics = c.GetComponentsInChildren<Graphic>();
            for (int i = 0; i < graphics.Length; i++)
            {
                var g = graphics[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || !BlocksRaycasts(g.transform) || !Contains(g.rectTransform, eventData.position, cam) || !FiltersAllow(g.transform, eventData.position, cam)) continue;
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject, module = this, depth = i, index = resultAppendList.Count,
                    sortingLayer = c.sortingLayerID, sortingOrder = c.sortingOrder, screenPosition = eventData.position,
                    worldPosition = g.transform.position, distance = cam != null ? Vector3.Distance(cam.transform.position, g.transform.position) : 0f
                });
            }
        }

        // Components implementing ICanvasRaycastFilter on the graphic or its parents may reject the point.
        static bool FiltersAllow(Transform t, Vector2 screen, Camera cam)
        {
            for (; t != null; t = t.parent)
                foreach (var c in t.GetComponents<Component>())
                    if (c is ICanvasRaycastFilter f && (!(c is Behaviour b) || b.isActiveAndEnabled) && !f.IsRaycastLocationValid(screen, cam)) return false;
            return true;
        }

        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!group.blocksRaycasts) return false;
                    if (group.ignoreParentGroups) return true;
                }
            return true;
        }

        static bool Contains(RectTransform rt, Vector2 screen, Camera cam)
        {
            if (rt == null) return false;
            var r = rt.rect;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (var corner in new[] { new Vector3(r.xMin, r.yMin), new Vector3(r.xMin, r.yMax), new Vector3(r.xMax, r.yMin), new Vector3(r.xMax, r.yMax) })
            {
                var w = rt.TransformPoint(corner);
                var s = cam != null ? cam.WorldToScreenPoint(w) : w;
                minX = Mathf.Min(minX, s.x); maxX = Mathf.Max(maxX, s.x); minY = Mathf.Min(minY, s.y); maxY = Mathf.Max(maxY, s.y);
            }
            return screen.x >= minX && screen.x <= maxX && screen.y >= minY && screen.y <= maxY;
        }
    }
}
