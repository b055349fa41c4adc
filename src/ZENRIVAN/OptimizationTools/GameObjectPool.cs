using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZENRIVAN.OptimizationTools
{
    public class GameObjectPool : MonoBehaviour
    {
        // ein dictionary vom Prefab als Schlüssel und einem pool als Wert.

        // für jedes prefab soll man eine instance aus dem pool raus holen und zurück geben können.

        // Anfangs weiß der pool nichts über die Objecte, d.h. man hat ein prefab aber noch keine instanz.
        private readonly Dictionary<Transform, Stack<Transform>> prefabPool = new Dictionary<Transform, Stack<Transform>>();

        private readonly Dictionary<Transform, bool> offscreenPooling = new Dictionary<Transform, bool>();

        public void SetPrefabToOfscreenPooling(Transform prefab, bool offscreen)
        {
            offscreenPooling[prefab] = offscreen;
        }

        /// <summary>
        /// Don't forget to reactivate the instance when setting autoActiveFalse. Important for offscreenPooling.
        /// </summary>
        public Transform RequestInstance(Transform prefab, System.Action<Transform> beforeActivate = null,
            bool autoActivate = true)
        {
            // Poolehm returns a free prefab
            Transform instance = pooledInstanceOfPrefab(prefab) ?? instantiateInstanceOfPrefab(prefab);
            // init
            beforeActivate?.Invoke(instance);
            // activate the instance
            if (autoActivate)
            {
                instance.gameObject.SetActive(true);
            }

            return instance;
        }

        private Transform pooledInstanceOfPrefab(Transform prefab)
        {
            // pools of prefab could be not instanced.
            if (prefabPool.TryGetValue(prefab, out var stack) && stack.Count > 0)
            {
                return stack.Pop();
            }

            return null;
        }

        private Transform instantiateInstanceOfPrefab(Transform prefab)
        {
            Transform instance = Instantiate(prefab);
            PoolObjectReference prefabReference = instance.gameObject.AddComponent<PoolObjectReference>();
            prefabReference.Prefab = prefab;

            // register if object should always have incomming updates

            if (!offscreenPooling.ContainsKey(prefab))
            {
                offscreenPooling.Add(prefab, prefab.GetComponent<OffscreenPoolActivation>() != null);
            }

            return instance;
        }

        /// <summary>
        /// returns the instance to it's pool or destorys it if no pool exists.
        /// </summary>
        /// <param name="instance"></param>
        public void ReturnInstance(Transform instance)
        {
            // nothing to return
            if (instance == null)
            {
                return;
            }

            // prefab not tracked
            PoolObjectReference prefabReference = instance.GetComponent<PoolObjectReference>();
            if (prefabReference == null)
            {
                Destroy(instance.gameObject);
                return;
            }

            var optimizedClassOnObject = instance.GetComponentsInChildren<IObjectAddedToPool>();
            if (optimizedClassOnObject != null && optimizedClassOnObject.Length > 0)
            {
                foreach (var instanceComponent in optimizedClassOnObject)
                {
                    instanceComponent.onAddedObjectToPool();
                }
            }

            var offscreenPool = false;
            if (offscreenPooling.TryGetValue(prefabReference.Prefab, out var result))
            {
                offscreenPool = result;
            }

            if (!offscreenPool)
            {
                instance.gameObject.SetActive(false);
            }

            if (instance.parent != null)
            {
                DOVirtual.DelayedCall(0, () => pushBackToPool(instance, prefabReference, offscreenPool));
            }
            else
            {
                pushBackToPool(instance, prefabReference, offscreenPool);
            }
        }

        private void pushBackToPool(Transform instance, PoolObjectReference prefabReference, bool offscreenPool)
        {
            Transform prefab = prefabReference.Prefab;

            if (prefab == null)
            {
                return;
            }

            if (!prefabPool.ContainsKey(prefab))
            {
                prefabPool.Add(prefab, new Stack<Transform>());
            }

            if (prefabPool[prefab].Contains(instance))
            {
                return;
            }

            prefabPool[prefab].Push(instance);
            resetTransformProperties(instance, prefab, offscreenPool);
        }

        private void resetTransformProperties(Transform instance, Transform prefab, bool offscreenPool)
        {
            if (instance == null || instance.Equals(null))
            {
                // instance does (or will in a new call) not exist
                return;
            }

            instance.SetParent(null);
            instance.localScale = prefab.localScale;
            Vector3 pos = prefab.position;
            if (offscreenPool)
            {
                pos = Vector3.one * 4000;
            }

            instance.SetPositionAndRotation(pos, prefab.rotation);
        }

        public void ClearType(Transform prefab)
        {
            if (!prefabPool.ContainsKey(prefab))
            {
                return;
            }

            var stackOfPrefabs = prefabPool[prefab];
            foreach (Transform instanceOfPrefab in stackOfPrefabs)
            {
                Destroy(instanceOfPrefab.gameObject);
            }

            stackOfPrefabs.Clear();
        }
    }
}
