/// <summary>
/// Other names of two BuffType kinds, with their ids.
/// </summary>
public enum BuffTypes {
    Frozen = (int)BuffType.SpeedFactor,
    Invincibility = (int)BuffType.InvincibilityActivationFlag
}
