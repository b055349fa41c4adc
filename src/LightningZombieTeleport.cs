/*
 * Runs a repeating teleport cycle from the moment the component is enabled. After a wait, it makes
 * a burst of quick dashes in random directions, each with a sound, a trail and an electric burst.
 * The coroutine then starts itself again, so the cycle keeps going while the object is active.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightningZombieTeleport : MonoBehaviour
{
    [SerializeField] int numberOfJumps;
    Pathfinding.AIPathDD pathfinder;
    [SerializeField] float range;
    [SerializeField] float teleportFrequency;
    [SerializeField] TrailRenderer trail;

    [SerializeField] VariableSound jumpSound;

    [SerializeField] GameObject electroBurstPrefab;

    private void Start()
    {
        pathfinder = GetComponent<Pathfinding.AIPathDD>();
    }

    void OnEnable()
    {
        teleport();
    }

    void teleport()
    {
        StartCoroutine(delayTeleport());
    }

    IEnumerator delayTeleport()
    {
	// Wait before each burst of dashes.
	yield return new WaitForSeconds(teleportFrequency);

	for (int i = 0; i < numberOfJumps; i++)
	{
	    yield return new WaitForSeconds(0.25f);

	    GameObjectSingleton<SoundSpawner>.Instance.PlaySound(jumpSound, transform.position);

	    trail.enabled = true;

	    pathfinder.enabled = false;
	    // Each dash covers exactly the range in a random direction, snapped to the nearest
	    // pathfinding position.
	    Vector3 destination = PathfindingHelper.ClosestPosition((Vector3)((Vector2)transform.position + Random.insideUnitCircle.normalized * range));
	    var move = transform.DOMove(destination, .05f);
	    // The burst appears at the departure point, because the tween has not moved the body yet.
	    Instantiate(electroBurstPrefab, transform.position, Quaternion.identity);
	    move.OnComplete(() => { pathfinder.enabled = true; });

	}

	// The trail is turned off half a second after the last dash.
	StartCoroutine(delayDisableTrail());
	

        teleport();
    }

    IEnumerator delayDisableTrail() {
        yield return new WaitForSeconds(0.5f);
        trail.enabled = false;
    }
}
