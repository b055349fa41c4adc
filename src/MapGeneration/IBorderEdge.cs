/*
 * Part of a prefab in a border row that changes when it stands at the row's left or right end.
 */
namespace MapGeneration
{
    public interface IBorderEdge
    {
        bool IsLeftEdge { get; set; }
        bool IsRightEdge { get; set; }

        void ApplyEdge();
    }
}
