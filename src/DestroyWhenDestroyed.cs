/*
 * When this object is destroyed, destroys every GameObject listed in ToBeDestroyed as well.
 */
using UnityEngine;

public class DestroyWhenDestroyed : MonoBehaviour
{
    [SerializeField] private GameObject[] ToBeDestroyed;

    private void OnDestroy()
    {
        foreach (var obj in ToBeDestroyed)
        {
            Destroy(obj);
        }
    }
}
