/// <summary>
/// Rating entry exposing a value and a count.
/// </summary>
public interface IRunRatingPoints : IRunRatable {
    int Value {
        get;
    }
    int Count {
        get;
    }
}
