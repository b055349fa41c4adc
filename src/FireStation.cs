/// <summary>
/// Tags a building as special, so LootableHouseDefiner leaves it out.
/// </summary>
public class FireStation : SpecialBuilding
{
}
