/// <summary>
/// Declares no members, so all its behavior comes from AbstractScriptableObjectDatabase.
/// </summary>
public class RunSpecializationList : AbstractScriptableObjectDatabase
{
}
