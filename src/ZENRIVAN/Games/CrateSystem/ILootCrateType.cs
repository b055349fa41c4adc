namespace ZENRIVAN.Games.CrateSystem
{
    /// <summary>
    ///     A kind of loot crate: how long an instance takes to unlock, how its reward is drawn and how it looks.
    ///     Instances refer to it by <see cref="UniqueId" /> when they are saved.
    /// </summary>
    public interface ILootCrateType
    {
        /// <summary>
        ///     Seconds an instance needs to unlock; 0 if it needs no unlock.
        /// </summary>
        long OpenDurationInSeconds { get; }

        LootCrateStyleDefinition StyleDefinition { get; }

        string UniqueId { get; }

        bool AvailableOnPlatform { get; }

        RewardBundle DrawBundle(string additionalPayload);
    }
}
