/*
 * Maps a float linearly between ranges without clamping; for example, 5 in 0–10 becomes 50 in
 * 0–100.
 */
using UnityEngine;
public static class FloatExtensions 
{
    #region METHODES ================================================================
    public static float MapRange(this float value, float min1, float max1, float min2, float max2)
    {
        return ((value - min1) / (max1 - min1)) * (max2 - min2) + min2;
    }
    #endregion ===========================================================================
}
