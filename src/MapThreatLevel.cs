/// <summary>
/// Threat levels numbered 1 (baby) to 5 (insane).
/// </summary>
public enum MapThreatLevel {
    BABY = 1,
    EASY = 2,
    NORMAL = 3,
    HARD = 4,
    INSANE = 5
}
