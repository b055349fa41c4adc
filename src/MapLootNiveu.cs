/// <summary>
/// Loot levels numbered 1 (lowest) to 5 (extraordinary), so they order numerically.
/// </summary>
public enum MapLootNiveu {
    LOWEST = 1,
    LOW = 2,
    NORMAL = 3,
    GOOD = 4,
    EXTRAORDINARY = 5
}
