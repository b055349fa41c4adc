// Stand-in for UnityEngine.Physics (3D): the game only syncs transforms, and this stand-in reads transforms live.
namespace UnityEngine
{
    public static class Physics
    {
        public static void SyncTransforms() { }
    }
}
