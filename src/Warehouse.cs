/// <summary>
/// Tags a warehouse as special, so LootableHouseDefiner leaves it out.
/// </summary>
public class Warehouse : SpecialBuilding
{
}
