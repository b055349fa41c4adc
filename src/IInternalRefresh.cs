/// <summary>
/// Marks an asset whose cached contents are refreshed internally (in the editor) rather than by its users.
/// It declares no members: nothing at run time calls into it.
/// </summary>
public interface IInternalRefresh {
}
