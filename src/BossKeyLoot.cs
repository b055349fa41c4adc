/*
 * Keeps a single boss key in the scene, and none while any Boss exists.
 */
using System.Collections;
using UnityEngine;

public class BossKeyLoot : MonoBehaviour
{
    [SerializeField] private GameObject representation;

    public void Start()
    {
        StartCoroutine(checkForBosses());
    }

    private IEnumerator checkForBosses()
    {
        // Waits one frame so every key and boss created alongside this one already exists before
        // the check.
        yield return null;

        bool destroyThis = false;

        if (FindObjectsOfType<Boss>().Length != 0) destroyThis = true;
        else
        {
            foreach (var lootablePendant in FindObjectsOfType<BossKeyLoot>())
            {
                // Any key with a higher instance ID removes this one, so among the keys present
                // only the one with the highest ID stays and shows its representation.
                if (lootablePendant.GetInstanceID() > GetInstanceID()) destroyThis = true;
            }
        }

        if (destroyThis) Destroy(gameObject);
        else if (representation != null) representation.SetActive(true);
    }
}
