/// <summary>
/// Adds long points and returns a long.
/// </summary>
public interface IPointsAdder {
    long AddPoints(long points);
}
