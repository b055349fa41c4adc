/// <summary>
/// Exposes an IBuffAccounting instance.
/// </summary>
public interface IBuffAccountingProvider {
    IBuffAccounting BuffAccounting { get; }
}
