/// <summary>
/// Tags a hospital as special, so LootableHouseDefiner leaves it out.
/// </summary>
public class Hospital : SpecialBuilding
{
}
