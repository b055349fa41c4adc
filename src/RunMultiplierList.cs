/*
 * Inspector asset listing the multipliers that RunRater applies to the points sum.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Runs/Run Rating/Multiplier list", fileName = "RunMultiplierList")]
public class RunMultiplierList : AbstractScriptableObjectDatabase
{
}
