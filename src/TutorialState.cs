/// <summary>
/// Tutorial stages, from the first base through the bus breakdown.
/// </summary>
public enum TutorialState {
    FirstBase,
    FirstMap,
    SecondBase,
    SecondMap,
    BusBreakdown,
    Intro = FirstBase
}
