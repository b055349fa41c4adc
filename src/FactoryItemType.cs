/// <summary>
/// Factory item kinds from Cow (0) through Packet.
/// </summary>
public enum FactoryItemType {
    Cow,
    Slime,
    Toast,
    Salad,
    Burger,
    Potato,
    Packet
}
