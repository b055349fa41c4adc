/// <summary>
/// Older names of two BuffType kinds, with the same ids.
/// </summary>
public enum BuffTypes {
    Frozen = (int)BuffType.SpeedFactor,
    Invincibility = (int)BuffType.InvincibilityActivationFlag
}
