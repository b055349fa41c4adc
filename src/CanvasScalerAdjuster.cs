/*
 * Multiplies the sibling CanvasScaler's reference resolution once at Start (1920x1080 with the
 * default 2 becomes 3840x2160), then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerAdjuster : MonoBehaviour
{
    [SerializeField] private float multiplicator = 2;

    private void Start()
    {
        GetComponent<CanvasScaler>().referenceResolution *= multiplicator;
        Destroy(this);
    }
}
