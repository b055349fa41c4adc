/// <summary>
/// Tells whether to destroy the whole GameObject when the map is not playable.
/// </summary>
public interface IPlayableMapRequired {
    bool DestroyWholeGameObjectWhenNotPlayable { get; }
}
