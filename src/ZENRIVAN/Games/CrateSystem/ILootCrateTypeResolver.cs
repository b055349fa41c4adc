namespace ZENRIVAN.Games.CrateSystem
{
    /// <summary>
    ///     Resolves saved crate type ids to crate types; <see cref="LootCrateTypeLookup" /> asks the first resolver
    ///     that is responsible for an id.
    /// </summary>
    public interface ILootCrateTypeResolver
    {
        bool ResponsibleFor(string id);

        ILootCrateType CrateTypeForId(string id);
    }
}
