/// <summary>
/// Attack animation that can be played.
/// </summary>
public interface IAttackAnimation {
    void Play();
}
