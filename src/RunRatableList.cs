/*
 * Inspector asset listing the point categories that RunRater sums into a score.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Runs/Run Rating/Ratable list", fileName = "RunRatableList")]
public class RunRatableList : AbstractScriptableObjectDatabase {

}
