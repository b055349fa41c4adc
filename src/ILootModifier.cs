/// <summary>
/// Returns a modified loot integer.
/// </summary>
public interface ILootModifier {
    int ModifyLoot();
}
