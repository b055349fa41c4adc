/*
 * Loots the attached currency loot by itself after a serialized delay, restarting the timer each
 * time the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class AutoLootAfterTime : MonoBehaviour
{
    [SerializeField]
    private float timeToLoot;

    private AbstractCurrencyLoot myLoot;

    private SurvivorManager survManager;

    private void Awake()
    {
        survManager = GameObjectSingleton<SurvivorManager>.Instance;
        myLoot = GetComponent<AbstractCurrencyLoot>();
        if (survManager == null)
        {
            Object.Destroy(this);
        }
    }

    private void OnEnable()
    {
        StartCoroutine(deferedAutoLoot());
    }

    private IEnumerator deferedAutoLoot()
    {
        // WaitForSeconds follows Time.timeScale, and disabling the object stops the coroutine
        // before it loots.
        yield return new WaitForSeconds(timeToLoot);
        myLoot.Loot(null);
    }
}
