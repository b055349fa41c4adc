/// <summary>
/// Buff kind with a base amount and a per-level amount.
/// </summary>
[System.Serializable]
public struct ScalableBuffDefinition {
    public BuffType type;
    public float BaseAmount;
    public float PerLevelAmount;
}
