/*
 * Decides when a running day is lost: when the team that the survivor spawner put on the map has no
 * survivor left alive.
 */
public class GameOverEvaluator {
    private SurvivorManager survivorSpawner;

    public void SetSurvivorSpawner(SurvivorManager spawner) {
        survivorSpawner = spawner;
    }

    public bool IsGameLost => survivorSpawner != null && survivorSpawner.AliveSurvivorsInTeam.Length == 0;
}
