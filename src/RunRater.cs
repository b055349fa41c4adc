/*
 * Combines the listed point categories and multipliers into run scores. StartTracking and
 * StopTracking pass through to every category and then to every multiplier. The score properties
 * read current values at call time. The final score takes each multiplier's bonus, computed on the
 * plain points sum, and adds it to that sum.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "RunRater", menuName = "Runs/Run Rating/RunRater")]
public class RunRater : ScriptableObject
{
    [SerializeField]
    private RunMultiplierList multiplierList;
    [SerializeField]
    private RunRatableList ratableList;

    /// <summary>
    /// Fetched from the list asset on every access, not cached.
    /// </summary>
    private IRunRatingPoints[] ratables { get { return ratableList.Objects<IRunRatingPoints>(); } }

    public IRunRatingPoints[] OrderedRatables
    {
        get
        {
            // Sorted ascending by points, lowest first.
            return ratables.OrderBy(r => r.Value).ToArray();
        }
    }

    private IRunRatingMultiplier[] multipliers { get { return multiplierList.Objects<IRunRatingMultiplier>(); } }

    public IRunRatingMultiplier[] OrderedRatingMulitpliers
    {
        get 
        {
            return multipliers.OrderBy(r => r.BonusMultiplier).ToArray();
        }
    }

    public int PointsScore
     {
         get
         {
             if (ratables == null || ratables.Length == 0)
             {
                 return 0;
             }
             // Sum of every category's Value with no multiplier applied.
             return ratables.Sum(r => r.Value);
         }
     }

    public int FinalScore
    {
        get
        {
            if (ratables == null || ratables.Length == 0)
            {
                return 0;
            }
            int pointsSum = ratables.Sum(r => r.Value);
            // Multipliers don't compound: 1000 points with bonuses of 0.5 and 0.2 give 1000 + 500
            // + 200 = 1700.
            return pointsSum + multipliers.Sum(m => m.Value(pointsSum));
        }
    }

    public void StartTracking()
    {
        foreach (var runRatingPoint in ratables)
        {
            runRatingPoint.StartTracking();
        }

        foreach (var multiplier in multipliers)
        {
            multiplier.StartTracking();
        }
    }

    public void StopTracking()
    {
        foreach (var runRatingPoint in ratables)
        {
            runRatingPoint.StopTracking();
        }

        foreach (var multiplier in multipliers)
        {
            multiplier.StopTracking();
        }
    }
}
