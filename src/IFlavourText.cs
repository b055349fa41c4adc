/// <summary>
/// Exposes flavour text.
/// </summary>
public interface IFlavourText {
    string FlavourText {
        get;
    }
}
