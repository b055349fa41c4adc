// Stand-in for BitStrap.Singleton<T>: a MonoBehaviour of which the scene holds one; Instance finds it, or creates it
// on a new GameObject when the scene has none.
using UnityEngine;

namespace BitStrap
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
