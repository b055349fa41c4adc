/// <summary>
/// Older name of a character's damage buff, with the BuffType id.
/// </summary>
public enum CharacterBuffs {
    DAMAGE = (int)BuffType.DamageFactorSum
}
