/// <summary>
/// When applied, this adjuster makes the scene's SurvivorLootSpawner force a survivor.
/// </summary>
public class RescueMissionAdjuster : AbstractMissionAdjuster
{
    public override void Adjust()
    {
        GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorLootSpawner>().ForceSurvivor = true;
    }
}
