/*
 * Returns a random point on, not inside, a circle of the given radius around the origin, with z 0.
 */
using UnityEngine;

public class RandomExtension
{
    public static Vector3 RandomPointOnUnitCircle(float radius)
    {
        float t = Random.Range(0f, Mathf.PI * 2);
        var x = Mathf.Sin(t) * radius;
        var y = Mathf.Cos(t) * radius;
        return new Vector3(x, y);
    }
}
