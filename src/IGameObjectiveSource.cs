/// <summary>
/// Supplies objectives one after another, finds them by ID, ignores given IDs and needs Initialize.
/// </summary>
public interface IGameObjectiveSource {
    IGameObjective GetNextObjective();
    IGameObjective FindObjective(string Id);

    void Ignore(string[] objectiveIds);

    void Initialize();
}
