using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class ScalePanSpeedWithZoom : MonoBehaviour
{
    [SerializeField]
    private float minOrthoSize;

    [SerializeField]
    private float maxOrthoSize;

    [SerializeField]
    private float minSpeed;

    [SerializeField]
    private float maxSpeed;

    [SerializeField]
    private float mouseInputMultiplier = 1.5f;

    [SerializeField]
    private ProCamera2DPanAndZoom mouseInput;

    [SerializeField]
    private InputAxisCameraMovement axisInput;

    private Camera cam;

    private float oldOrthoSize;

    // Use this for initialization
    void Start()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        var zoom = cam.orthographicSize;
        if (zoom != oldOrthoSize)
        {
            var norm = Mathf.Clamp01((zoom - minOrthoSize) / (maxOrthoSize - minOrthoSize));
            var calc = (maxSpeed - minSpeed) * norm + minSpeed;

            if (mouseInput != null)
            {
                mouseInput.EdgesPanSpeed.x = calc * mouseInputMultiplier;
                mouseInput.EdgesPanSpeed.y = calc * mouseInputMultiplier;
            }

            if (axisInput != null)
            {
                axisInput.Speed = calc;
            }

            oldOrthoSize = zoom;
        }
    }
}
