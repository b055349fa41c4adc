/// <summary>
/// Reports whether an item is blocked for the player.
/// </summary>
public interface IPlayerLootBlock {
    bool IsBlockedForPlayer { get; }
}
