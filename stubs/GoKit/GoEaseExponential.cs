// Stand-in for GoKit's GoEaseExponential: Penner's exponential easing equations (t: time, b: start, c: change,
// d: duration).
using System;

public static class GoEaseExponential
{
    public static float EaseOut(float t, float b, float c, float d)
    {
        return t == d ? b + c : c * (float)(1 - Math.Pow(2, -10 * t / d)) + b;
    }
}
