/// <summary>
/// One tier of available leader boost effects.
/// </summary>
[System.Serializable]
public struct LeaderBuffTier {
    public AbstractCharacterBoostEffect[] availableLeaderBuffs;
}
