// Stand-in for UnityEngine.Physics (3D): the game only syncs transforms, and this stand-in reads transforms live.
namespace UnityEngine
{
    public static class Physics
    {
        public static void SyncTransforms() { }
    }
}

namespace UnityEngine
{
    // Stand-ins for the 3D colliders: the game names them only as types (its save-type registrations), so they hold
    // no shape.
    public class Collider : Component { }

    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }
    public class SphereCollider : Collider { }
}
