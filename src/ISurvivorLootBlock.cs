/// <summary>
/// Reports whether an item is blocked for survivors.
/// </summary>
public interface ISurvivorLootBlock {
    bool IsBlockedForSurvivors { get; }
}
