/// <summary>
/// Mission chosen and run through the base's interface (the base event missions).
/// </summary>
public interface IUIMission : IMission {
}
