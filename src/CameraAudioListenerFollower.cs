/*
 * Each frame, this object takes the target camera's x and y and gets a z from zoom: orthographic
 * size, or the camera's absolute z, is mapped between minCameraZoom and maxCameraZoom, then
 * scaled.
 */
using UnityEngine;

public sealed class CameraAudioListenerFollower : MonoBehaviour
{
    [SerializeField] private Transform target;

    [SerializeField] private float minCameraZoom;

    [SerializeField] private float maxCameraZoom;

    [SerializeField] private float sizeToZPositionScale = 1f;

    [SerializeField] private float OrthographicSizeToPositionScale = 12f;
    
    private Camera cam;
    
    private Vector3 position = Vector3.zero;

    void Start()
    {
        // The target must carry a Camera, and Update relies on this reference being set here.
        cam = target.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 targetPosition = target.position;

        if (cam.orthographic)
        {
            position.x = targetPosition.x;
            position.y = targetPosition.y;
        }
        else
        {
            position = targetPosition;
            // A camera at z -10 counts as a distance of 10 for the zoom ratio below.
            position.z = Mathf.Abs(position.z);
        }


        float zoom = 0;
        if (cam.orthographic)
        {
            // For example, size 5 with min 2 and max 8 gives 0.5, and with scale 12 the z becomes
            // 6.
            zoom = (cam.orthographicSize - minCameraZoom) / (maxCameraZoom - minCameraZoom);
        }
        else
        {
            zoom = (position.z - minCameraZoom) / (maxCameraZoom - minCameraZoom);
        }
        position.z = zoom * (cam.orthographic ? OrthographicSizeToPositionScale : sizeToZPositionScale);


        transform.position = position;
    }
}
