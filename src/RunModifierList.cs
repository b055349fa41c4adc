/// <summary>
/// Database asset type for run modifiers, with no members of its own.
/// </summary>
public class RunModifierList : AbstractScriptableObjectDatabase
{
}
