/*
 * Moves a UI element's anchored position at startup by a random offset between the configured
 * minimum and maximum on each axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomDisplacement : MonoBehaviour
{
    [SerializeField] private Vector2 minimumDisplacement;
    [SerializeField] private Vector2 maximumDisplacement;
    
    private void Start()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();

        Vector2 delta = Vector2.zero;
        // The bounds are scaled by 1000 so the integer Next can be used, which gives a resolution
        // of 0.001. For example, a range from -0.5 to 0.5 becomes Next(-500, 500), and a draw of
        // 123 gives an offset of 0.123. The map generator's random instance is used rather than
        // UnityEngine.Random.
        delta.x = MapGeneration.MapGeneratorRandomInstance.Next((int) (minimumDisplacement.x * 1000), (int) (maximumDisplacement.x * 1000)) / 1000f;
        delta.y = MapGeneration.MapGeneratorRandomInstance.Next((int) (minimumDisplacement.y * 1000), (int) (maximumDisplacement.y * 1000)) / 1000f;
        rectTransform.anchoredPosition += delta;
    }
}
