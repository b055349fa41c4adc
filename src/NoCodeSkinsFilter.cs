/// <summary>
/// Passes only skin definitions without an unlock code, so code-locked skins are always excluded.
/// </summary>
public class NoCodeSkinsFilter : AbstractObjectListFilter {
    protected override bool Filter<T2>(T2 elem) {
        CharacterSkinDefinition csd = elem as CharacterSkinDefinition;
        return csd != null && string.IsNullOrEmpty(csd.UnlockCode);
    }
}
