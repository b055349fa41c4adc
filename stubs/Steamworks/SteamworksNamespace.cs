// Stand-in for the namespace Steamworks, which src names only in a using line (DelayedLoadMenu).
namespace Steamworks
{
    internal static class NamespaceMarker
    {
    }
}
