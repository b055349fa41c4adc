/*
 * Spawns a temporary set of drones around the leader, falling back to the first alive survivor
 * when none is flagged as leader. Basic drone prefabs are always used, and upgrade prefabs are
 * added when UseUpgrade is set. Each drone shrinks from double scale while fading in over one
 * second. After Duration seconds the whole batch grows and fades out over one second and is then
 * destroyed.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class DroneSwarm : MonoBehaviour
{

    #region Properties

    public bool UseUpgrade
    {
        get
        {
            return useUpgrade;
        }

        set
        {
            useUpgrade = value;
        }
    }

    public float Duration
    {
        get
        {
            return duration;
        }

        set
        {
            duration = value;
        }
    }

    #endregion Properties

    #region Methods

    public void SpawnDrones()
    {
        // If no survivor is alive, both lookups return null and nothing spawns.
        CharacterBehaviour leader = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.FirstOrDefault(t => t.Character.Stats.IsLeader)
            ?? GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.FirstOrDefault();
        if (leader == null)
        {
            return;
        }
        // The serialized array is copied into a new list, so adding the upgrades does not change
        // basicDrones.
        var drones = basicDrones.ToList();
        if (useUpgrade)
        {
            drones.AddRange(upgradeDrones);
        }
        GameObject[] addedDrones = new GameObject[drones.Count];
        for (int i = 0; i < drones.Count; i++)
        {
            // The normalized random direction places every drone exactly 4 units from the leader.
            GameObject instance = Instantiate(drones[i], leader.OnGridPosition + (Vector3)UnityEngine.Random.insideUnitCircle.normalized * 4, Quaternion.identity);
            fadeInDrone(instance);
            addedDrones[i] = instance;
        }
        // The array is captured in the closure, so each call later cleans up only the drones it
        // spawned.
        DOVirtual.DelayedCall(duration, () => CleanUpDrones(addedDrones), true).SetUpdate(false);
    }

    private void fadeInDrone(GameObject go)
    {
        Transform transM = go.transform;
        // The drone starts at twice its prefab scale and tweens back to it over one second.
        transM.localScale *= 2;
        transM.DOScale(transM.localScale / 2, 1);
        SpriteRenderer[] renderers = go.GetComponentsInChildren<SpriteRenderer>();
        foreach (var renderer in renderers)
        {
            // The zero-duration fade makes the sprites transparent at once, so the one-second fade
            // starts from invisible.
            renderer.DOFade(0, 0);
            renderer.DOFade(1, 1);
        }
    }

    private void fadeOut(GameObject go)
    {
        go.transform.DOScale(go.transform.localScale * 2, 1);
        SpriteRenderer[] renderers = go.GetComponentsInChildren<SpriteRenderer>();
        foreach (var renderer in renderers)
        {
            renderer.DOFade(0, 1);
        }
        // Destroy waits one second, matching the scale and fade tweens started above.
        DOVirtual.DelayedCall(1, () => Destroy(go));
    }

    private void CleanUpDrones(GameObject[] drones)
    {
        foreach (GameObject go in drones)
        {
            fadeOut(go);
        }
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private float duration = 20;

    [SerializeField]
    private GameObject[] basicDrones;

    [SerializeField]
    private GameObject[] upgradeDrones;

    [SerializeField]
    private bool useUpgrade;

    #endregion Fields
}
