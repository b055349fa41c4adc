/// <summary>
/// Map sizes numbered 1 (smallest) to 5 (biggest).
/// </summary>
public enum MapSize {
    SMALLEST = 1,
    SMALL = 2,
    NORMAL = 3,
    BIG = 4,
    BIGGEST = 5
}
