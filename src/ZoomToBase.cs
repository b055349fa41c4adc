using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using MapGeneration;
using System;
using UnityEngine;

public class ZoomToBase : MonoBehaviour
{
    [SerializeField]
    private CamSetting baseCam;
    [SerializeField]
    private Camera cam; 
    [SerializeField]
    private ProCamera2D camera2D;
    public CamSetting CurrentSetting { get; private set; }
    [SerializeField]
    private float relativeMapPadding = 0f;
    private MapGenerationCoordinator mapGen;

    [SerializeField]
    private CamSetting mapLockedCam;

    /// <summary>
    /// Settings to be used when fixating on the base.
    /// </summary>
    public CamSetting MapLockedCam => mapLockedCam;

    [SerializeField]
    private CamSetting mapFreeCam;

    /// <summary>
    /// Settings to be used when freely navigating on the map.
    /// </summary>
    public CamSetting MapFreeCam => mapFreeCam;

    [SerializeField]
    private CamSetting busDrivingCam;

    [SerializeField]
    private CamSetting defeatCam;

    [SerializeField]
    private KeepTargetPointOnMap targetPointKeeper;

    private float originalXSmoothing, originalYSmoothing;

    private ProCamera2DPanAndZoom zoom;
    private DefeatFocusPoint defeatObject;

    private LoadingBubbleBus loadingBubbleBus;

    #region Unity Callbacks

    private void Start()
    {
        zoom = cam.GetComponent<ProCamera2DPanAndZoom>();
        defeatObject = FindObjectOfType<DefeatFocusPoint>();
        loadingBubbleBus = FindObjectOfType<LoadingBubbleBus>();

        HideAll();

        mapGen = SingletonLookup.Instance.InstanceOfType<MapGeneration.MapGenerationCoordinator>();
        mapGen.MapResized += MapResized;
        mapLockedCam.camZoom = mapFreeCam.camZoom = camera2D.ScreenSizeInWorldCoordinates.y * .5f;

        // Transfer camera bounds from minimap
        mapLockedCam.maxZoomin = mapFreeCam.maxZoomin = zoom.MaxZoomInAmount;
        mapLockedCam.maxZoomout = mapFreeCam.maxZoomout = zoom.MaxZoomOutAmount;

        // Set Map to both locked and unlocked
        mapLockedCam.allowPanBefore = mapFreeCam.allowPanBefore = false;
        mapLockedCam.allowPanAfter = false;
        mapFreeCam.allowPanAfter = true;

        // Snapping and zooms are done with smoothing off.
        originalXSmoothing = camera2D.HorizontalFollowSmoothness;
        originalYSmoothing = camera2D.VerticalFollowSmoothness;

        // base should be locked to start.
        LockToBase();
    }

    private void OnDestroy()
    {
        if(mapGen != null)
            mapGen.MapResized -= MapResized;
    }
    #endregion

    #region Pan & Zoom
    private void MapResized(Bounds bounds)
    {
        mapLockedCam.topBound = mapFreeCam.topBound = bounds.max.y + (1f + relativeMapPadding);
        mapLockedCam.bottomBound = mapFreeCam.bottomBound = bounds.min.y - (1f + relativeMapPadding);
        mapLockedCam.rightBound = mapFreeCam.rightBound = bounds.max.x + (1f + relativeMapPadding);
        mapLockedCam.leftBound = mapFreeCam.leftBound = bounds.min.x - (1f + relativeMapPadding);
    }

    /// <summary>
    /// Puts the camera to zoom in on the base.
    /// </summary>
    public void LockToBase()
    {
     
        if (CurrentSetting.cameraTarget == baseCam.cameraTarget)
           return;

        HideAll();
        changeSetting(baseCam);
        targetPointKeeper.enabled = false;
    }

    public void LockToMap()
    {
        HideAll();
        changeSetting(mapLockedCam);
        targetPointKeeper.enabled = true;
        targetPointKeeper.Activate();
    }

    public void SetFreeMap()
    {
        HideAll();
        changeSetting(mapFreeCam);
        targetPointKeeper.enabled = true;
        targetPointKeeper.Activate();
    }

    public void LockToDrivingBus()
    {
        HideAll();

        if (loadingBubbleBus != null)
        {
            busDrivingCam.cameraTarget = loadingBubbleBus.transform;
            loadingBubbleBus.SetRandomDirection();
        }

        if (CurrentSetting.cameraTarget == busDrivingCam.cameraTarget)
            return;

        changeSetting(busDrivingCam);
        targetPointKeeper.enabled = false;
    }

    /// <summary>
    /// Puts the camera to fixeate on the deathplane focus object. Does nothing if it is not found.
    /// </summary>
    public void LockToDefeat()
    {
        HideAll();

        if (defeatObject != null)
        {
            defeatObject.gameObject.SetActive(true);
            defeatCam.cameraTarget = defeatObject.transform;
        }

        if (CurrentSetting.cameraTarget == defeatCam.cameraTarget)
            return;

        changeSetting(defeatCam);
        targetPointKeeper.enabled = false;
    }

    /// <summary>
    /// Disables all the other special cams;
    /// </summary>
    private void HideAll()
    {
        if (defeatObject != null)
        {
            defeatObject.gameObject.SetActive(false);
        }

        if (loadingBubbleBus != null)
        {
            loadingBubbleBus.hideAll();
        }
    }

    /// <summary>
    /// Zooms to a target. Does not interrupt zoomers
    /// </summary>
    /// <param name="target">A transform which will have its X and Y values passed to the camera.</param>
    /// <param name="zoomFinishedCallback">What will be done when target is reached.</param>
    public void ZoomTo(Transform target, Action zoomFinishedCallback = null)
    {
        if (camera2D.CameraTargets == null || camera2D.CameraTargets.Count == 0)
        {
            zoomFinishedCallback?.Invoke();
            return;
        }

        var transform = camera2D.CameraTargets[0].TargetTransform;

        zoom.AllowPan = false;
        zoom.AllowZoom = false;

        var targetPosition = target.position;
        transform.DOMoveX(targetPosition.x, .25f).SetUpdate(true);
        transform.DOMoveY(targetPosition.y, .25f).SetUpdate(true)
            .OnComplete(() => { zoomFinishedCallback?.Invoke(); });
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Changes the pan and zoom function of the camera.
    /// </summary>
    /// <param name="camSettings">New camera settings.</param>
    private void changeSetting(CamSetting camSetting)
    {
        CurrentSetting = camSetting;
        ForceTempSmoothingOff();
        camera2D.UpdateScreenSize(camSetting.camZoom, 0, EaseType.EaseInOut);
        zoom.MaxZoomInAmount = camSetting.maxZoomin;
        zoom.MaxZoomOutAmount = camSetting.maxZoomout;

        zoom.enabled = false;
        zoom.enabled = true;

        if (camSetting.cameraTarget != null)
        {
            var transform = camera2D.CameraTargets[0].TargetTransform.transform;
            Vector3 newTargetPosition = transform.position;
            Vector3 camSettingCameraTargetPosition = camSetting.cameraTarget.position;
            newTargetPosition.x = camSettingCameraTargetPosition.x;
            newTargetPosition.y = camSettingCameraTargetPosition.y;
            transform.position = newTargetPosition;
        }

        zoom.AllowPan = camSetting.allowPanAfter;
        zoom.AllowZoom = zoom.AllowPan;
    }

    /// <summary>
    /// Disables smoothing momentarily to get fluid. After a while the smoothings are restored.
    /// </summary>
    private void ForceTempSmoothingOff()
    {
        camera2D.HorizontalFollowSmoothness = 0;
        camera2D.VerticalFollowSmoothness = 0;

        DOVirtual.DelayedCall(.1f, () =>
        {
            camera2D.HorizontalFollowSmoothness = originalXSmoothing;
            camera2D.VerticalFollowSmoothness = originalYSmoothing;
        });
    }

    /// <summary>
    /// Turns the Pan and zoom allowances off.
    /// </summary>
    public void ForcePanningOff()
    {
        zoom.AllowPan = false;
        zoom.AllowZoom = false;
    }

    /// <summary>
    /// Restores the Pan and zoom allowances off.
    /// </summary>
    public void RestorePanning()
    {
        zoom.AllowPan = CurrentSetting.allowPanAfter;
        zoom.AllowZoom = zoom.AllowPan;
    }
    #endregion
}
