/// <summary>
/// Rating entry that yields a bonus multiplier and maps points to a value.
/// </summary>
public interface IRunRatingMultiplier : IRunRatable {
    float BonusMultiplier {
        get;
    }
    int Value(int points);
}
