/*
 * Base of the game's movers: while enabled it is registered with the scene's AIPathDDExecuter,
 * which calls OnUpdate on all of them from one Update.
 */
using UnityEngine;

namespace Pathfinding
{
    public abstract class AIBaseDD : MonoBehaviour
    {
        protected Transform tr;

        private AIPathDDExecuter executer;

        protected virtual void Awake()
        {
            tr = transform;
        }

        protected virtual void OnEnable()
        {
            executer = GameObjectSingleton<AIPathDDExecuter>.Instance;
            executer.Register(this);
        }

        protected virtual void OnDisable()
        {
            if (executer != null)
            {
                executer.Deregister(this);
            }

            executer = null;
        }

        public abstract void OnUpdate();
    }
}
