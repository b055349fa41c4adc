/*
 * Maps an int between ranges in float math, then Mathf.Round rounds ties to even: 3 in 0–4 gives
 * 7.5, which becomes 8 in 0–10.
 */
using UnityEngine;
public static class IntExtensions
{
    #region METHODES ================================================================
    public static int MapRange(this int value, int min1, int max1, int min2, int max2)
    {
        return (int)Mathf.Round((value - min1) / ((float)max1 - (float)min1) * (max2 - min2) + min2);
    }
    #endregion ===========================================================================
}
