/// <summary>
/// Toggles the new marker on an element.
/// </summary>
public interface INewBadge {
    void SetAsNew(bool isNew);
}
