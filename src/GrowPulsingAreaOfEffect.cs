/*
 * After each enable, moves a pulsing area's radius from startValue to endValue over growDuration
 * and then turns itself off. On disable it puts back the radius saved when it was enabled.
 */
using UnityEngine;

public class GrowPulsingAreaOfEffect : MonoBehaviour
{
    [SerializeField]
    private PulsingAreaOfEffect areaOfEffect;
    [SerializeField]
    private float growDuration;
    [SerializeField]
    private float startValue;
    [SerializeField]
    private float endValue;

    private float startTime;
    private float initialRadius;

    void OnEnable()
    {
        initialRadius = areaOfEffect.EffectRadius;
        startTime = Time.time;
    }

    void OnDisable()
    {
        areaOfEffect.EffectRadius = initialRadius;
    }

    void Update()
    {
        var passedTime = Time.time - startTime;
        // Lerp clamps its factor to 1, so the radius stops at endValue. Halfway through the
        // duration it is at the midpoint.
        areaOfEffect.EffectRadius = Mathf.Lerp(startValue, endValue, (passedTime / growDuration));
        if (passedTime >= growDuration)
        {
            // Turning this component off runs OnDisable, which restores the saved initial radius.
            enabled = false;
        }
    }
}
