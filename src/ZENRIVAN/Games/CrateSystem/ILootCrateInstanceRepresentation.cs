namespace ZENRIVAN.Games.CrateSystem
{
    /// <summary>
    ///     Shows one <see cref="LootCrateInstance" />.
    /// </summary>
    public interface ILootCrateInstanceRepresentation
    {
        LootCrateInstance InstanceToRepresent { get; }

        void Setup(LootCrateInstance instance);
    }
}
