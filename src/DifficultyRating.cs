/*
 * Turns the difficulty chosen at StartTracking into a score bonus and a display name. Both look up
 * the mapping entry for that difficulty; when no entry matches, the bonus is 0 and the base
 * localized name is used.
 */
using System;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Runs/Run Rating/DifficultyRating", fileName = "DifficultyRating")]
public class DifficultyRating : AbstractRunRatingMultiplier
{
    private Difficulty currentDifficulty;
    [SerializeField]
    private DifficultyToMutliplierMapping[] _difficultyToMutliplier;

    public override string Name
    {
        get
        {
            return this.diffMappingBasedValue(base.Name, d => Loca.Get(d.nameOverride));
        }
    }

    public override int Value(int points)
    {
        float mapValue = this.diffMappingBasedValue(0f, d => d.bonusMultiplier);
        // The cast truncates: 1001 points at 0.25 gives 250.25, returned as 250.
        return (int)(points * mapValue);
    }

    private T diffMappingBasedValue<T>(T defaultValue, Func<DifficultyToMutliplierMapping, T> resultGenerator)
    {
        var map = _difficultyToMutliplier.FirstOrDefault(d => d.diff == currentDifficulty);
        // An entry without a diff is treated as no match and yields defaultValue.
        if (map.diff != null)
        {
            return resultGenerator(map);
        }

        return defaultValue;
    }

    public override void StartTracking()
    {
        currentDifficulty = GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty;
    }

    public override void StopTracking()
    {
        currentDifficulty = null;
    }

    public override float BonusMultiplier { get { return this.diffMappingBasedValue(0f, d => d.bonusMultiplier); } }
}
