/// <summary>
/// Gives the toggle generator the usables listed in one serialized UsableCategory.
/// </summary>
public class UsableToggleGenerator : AbstractUsableToggleGenerator
{
    [UnityEngine.SerializeField]
    private UsableCategory category;

    protected override Usable[] findUsables()
    {
        return category.Usables;
    }
}
