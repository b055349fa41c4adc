/*
 * Fetches the CanvasScaler on Start and then removes this component from its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformDependantCanvasScale : MonoBehaviour
{
    [SerializeField] private float switchScale = 0.75f;

    private void Start()
    {
        GetComponent<CanvasScaler>();
        Destroy(this);
    }
}
