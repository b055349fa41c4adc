/// <summary>
/// Two-value gender choice for characters, Male being 0.
/// </summary>
public enum CharacterGender {
    Male,
    Female
}
