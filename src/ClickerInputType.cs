/// <summary>
/// Which input triggers a clicker action: primary, secondary, any or none.
/// </summary>
public enum ClickerInputType {
    PrimaryButton,
    SecondaryButton,
    Any,
    None
}
