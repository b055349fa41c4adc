using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScalingSettingsWindow : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] refRectTransforms;

    [SerializeField]
    private float additionalSize;

    [SerializeField]
    private float padding = 100;

    private CanvasScaler canvas;

    private RectTransform myRect;

    private float oldResolutionY;

    void Start()
    {
        canvas = GetComponentInParent<CanvasScaler>();
        myRect = GetComponent<RectTransform>();

        StartCoroutine(deferedUpdate());
    }

    private IEnumerator deferedUpdate()
    {
        yield return null;

        UpdateSize();
    }

    void Update()
    {
        if (oldResolutionY != canvas.referenceResolution.y)
        {
            oldResolutionY = canvas.referenceResolution.y;
            UpdateSize();
        }
    }

    private void UpdateSize()
    {
        var size = additionalSize;
        foreach (var rt in refRectTransforms)
        {
            size += rt.rect.height;
        }

        size = Mathf.Clamp(size, 0, oldResolutionY - padding * 2);

        var delta = myRect.sizeDelta;
        delta.y = size;
        myRect.sizeDelta = delta;
    }
}
