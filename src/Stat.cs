/// <summary>
/// Another name of the movement speed buff, with its BuffType id.
/// </summary>
public enum Stat {
    Speed = (int)BuffType.SpeedFactor
}
