/*
 * Fires airstrikes at a target point, either as a single drop or as a timed chain of bombCount
 * drops. Each drop flies the plane over the point, launches a pooled Airstrike there and raises
 * AirstrikeLaunched with the point actually used. The firstBomb flag, shared across drops, is true
 * once the first drop of a launch has happened: the first bomb lands exactly on the target, and
 * later ones land randomly within radius.
 */
using System;
using System.Collections;
using UnityEngine;

public class AirstrikeLauncher : MonoBehaviour
{
    [SerializeField] private GameObject airstrikePrefab;
    [SerializeField] private PlaneMover plane;

    [Header("Chain Airstrike Settings")] [SerializeField]
    private int bombCount = 1;

    [SerializeField] private float chainDelay;
    [SerializeField] private float radius;

    private bool firstBomb;

    public void SetRadius(float newRadius)
    {
        radius = newRadius;
    }

    public GameObject AirstrikePrefab
    {
        get => airstrikePrefab;
        set => airstrikePrefab = value;
    }

    public void SetBombCount(int _bombCount)
    {
        bombCount = _bombCount;
    }

    public void IncreaseBombCount(int increase)
    {
        bombCount += increase;
    }

    public void DecreaseBombCount(int decrease)
    {
        // Clamps at zero. A count of zero or less makes LaunchAirStrike start a chain whose loop
        // never runs, so nothing is dropped.
        bombCount = Mathf.Clamp(bombCount - decrease, 0, Int32.MaxValue);
    }

    public event Action<Vector3> AirstrikeLaunched;

    public void LaunchAirStrike(Vector3 targetPosition)
    {
        if (bombCount == 1)
        {
            // Cleared so this lone drop uses the exact target.
            firstBomb = false;
            DropASingleBomb(targetPosition);
        }
        else
        {
            StartCoroutine(DropMultipleBombs(targetPosition));
        }
    }

    private IEnumerator DropMultipleBombs(Vector3 targetPosition)
    {
        WaitForSeconds delay = new WaitForSeconds(chainDelay);

        int bombsDropped = 0;
        firstBomb = false;
        while (bombsDropped < bombCount)
        {
            DropASingleBomb(targetPosition);
            bombsDropped++;
            // The wait follows each drop, so with bombCount 3 and chainDelay 0.5, drops happen at
            // 0, 0.5 and 1.0 seconds, and the coroutine ends 0.5 seconds after the last drop.
            yield return delay;
        }
    }

    private void DropASingleBomb(Vector3 targetPosition)
    {
        Vector3 currentTarget;
        if (firstBomb)
        {
            // Offsets the target by a random point inside a circle of the given radius; z stays
            // unchanged.
            currentTarget = targetPosition + (Vector3) (UnityEngine.Random.insideUnitCircle * radius);
        }
        else
        {
            currentTarget = targetPosition;
            firstBomb = true;
        }

        plane.FlyOver(currentTarget);

        Transform currentPrefab = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(airstrikePrefab.transform);
        currentPrefab.SetPositionAndRotation(currentTarget, Quaternion.identity);
        currentPrefab.GetComponent<Airstrike>().Launch();
        // Listeners such as AirstrikeAdder receive the offset point, not the originally requested
        // one.
        AirstrikeLaunched?.Invoke(currentTarget);
    }
}
