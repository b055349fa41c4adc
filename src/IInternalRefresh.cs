/// <summary>
/// Marks an editor-managed database whose cached contents the editor refreshes when assets are added or removed.
/// </summary>
public interface IInternalRefresh
{
}
