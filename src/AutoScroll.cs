/*
 * Swings a scroll view's vertical position between bottom and top along a sine wave.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoScroll : MonoBehaviour
{
    [SerializeField]
    ScrollRect scroll;
    [SerializeField]
    float speed = 1;

    public float Speed { get => speed; set => speed = value; }

    void Update()
    {
        // Sine's range of -1 to 1 is mapped to 0 to 1, and speed scales the rate in radians per
        // second.
        var val = (Mathf.Sin(Time.time * speed) + 1) / 2;
        scroll.verticalNormalizedPosition = val;
    }
}
