/// <summary>
/// Older name of the movement speed buff, with the BuffType id.
/// </summary>
public enum Stat {
    Speed = (int)BuffType.SpeedFactor
}
