/// <summary>
/// Reports whether an item may be dropped.
/// </summary>
public interface ICanBeDropped {
    bool CanBeDropped { get; }
}
