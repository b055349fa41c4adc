/// <summary>
/// Another name of a character's damage buff, with its BuffType id.
/// </summary>
public enum CharacterBuffs {
    DAMAGE = (int)BuffType.DamageFactorSum
}
