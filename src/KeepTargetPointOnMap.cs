/*
 * Each frame, clamps the first ProCamera2D camera target into the map bounds plus padding. The
 * component disables itself in Awake, and Activate must be called to start it. Bounds and the
 * target transform are taken from MapResized; until that event fires, Update does nothing.
 */
using System.Linq;
using MapGeneration;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class KeepTargetPointOnMap : MonoBehaviour
{
    [SerializeField]
    private ProCamera2D proCam2D;
    [SerializeField]
    private float padding;
    private Bounds mapBounds;
    private Transform cameraTarget;
    private MapGenerationCoordinator mapGen;

    private void Awake()
    {
        this.mapGen = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MapGenerationCoordinator>();
        this.mapGen.MapResized += this.MapResized;
        this.enabled = false;
    }



    private void OnDestroy()
    {
        if (this.mapGen != null)
        {
            this.mapGen.MapResized -= this.MapResized;
        }
    }

    private void MapResized(Bounds obj)
    {
        this.mapBounds = obj;
        // Bounds.Expand grows the total size, so a padding of 4 adds 2 units on each side.
        this.mapBounds.Expand(padding);
        this.cameraTarget = this.proCam2D.CameraTargets.FirstOrDefault().TargetTransform;

    }

    public void Activate()
    {
        this.enabled = true;
    }

    private void Update()
    {
        if (this.cameraTarget == null)
        {
            return;
        }

        this.cameraTarget.position = ClosestPointOnMap(this.cameraTarget.position);
    }


    public Vector3 ClosestPointOnMap(Vector3 originalPosition)
    {
        return this.mapBounds.ClosestPoint(originalPosition);
    }
    
}
