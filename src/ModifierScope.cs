/// <summary>
/// Modifier lifetime scope: character (0), wave or game.
/// </summary>
public enum ModifierScope {
    Character,
    Wave,
    Game
}
