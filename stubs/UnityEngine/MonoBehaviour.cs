// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. The lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy) are called by the player loop.
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
    }
}
