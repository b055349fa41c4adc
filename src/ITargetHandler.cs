/// <summary>
/// Target handler that claims responsibility for a target, ranks it, validates it, handles it and
/// quits it.
/// </summary>
public interface ITargetHandler {
    bool IsResponsibleFor(ICharacterTarget target);
    float GetPriority(ICharacterTarget target);
    void Handle(ICharacterTarget target);
    bool IsValidTarget(ICharacterTarget target);
    void Quit(ICharacterTarget target);
}
