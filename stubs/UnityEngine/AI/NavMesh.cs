// Stand-in for UnityEngine.AI: the game imports the namespace (its units path-find with A*), so it holds only the
// navigation mesh's area constant.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;
    }
}
