/*
 * Kind of a block of the map's block array, with fixed values 0 to 2 (the debug texture draws them red,
 * black and green). A new map is all free space.
 */
namespace MapGeneration
{
    public enum BlockType
    {
        space = 0,
        street = 1,
        house = 2
    }
}
