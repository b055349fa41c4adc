/// <summary>
/// Tags a supermarket as special, so LootableHouseDefiner leaves it out.
/// </summary>
public sealed class Supermarket : SpecialBuilding
{
}
