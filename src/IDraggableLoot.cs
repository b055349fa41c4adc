/// <summary>
/// Loot that can be dragged to a character, with a per-character permission check.
/// </summary>
public interface IDraggableLoot {
    void DraggedToCharacter(CharacterBehaviour character);
    bool IsDraggableBy(CharacterBehaviour character);
}
