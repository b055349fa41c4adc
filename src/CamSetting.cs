/*
 * Serializable camera setup: a target transform, four bounds, a zoom value with inner and outer
 * limits, and flags that allow panning before and after.
 */
using BitStrap;
using JetBrains.Annotations;
using UnityEngine;


[System.Serializable]
public struct CamSetting
{
    public Transform cameraTarget;
    public float    topBound;
    public float    bottomBound;
    public float    leftBound;
    public float    rightBound;
    public float    camZoom;
    public float    maxZoomin;
    public float    maxZoomout;
    public bool     allowPanBefore;
    public bool     allowPanAfter;
}
