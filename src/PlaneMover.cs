/*
 * The plane seen over an airstrike or an airdrop: FlyOver puts it flyDistance before the target
 * along its flight direction, shows it and flies it over the target to as far beyond, then hides it.
 */
using UnityEngine;

public class PlaneMover : MonoBehaviour
{
    [SerializeField] private Vector3 flightDirection = Vector3.right;

    [SerializeField] private float flyDistance = 30f;

    [SerializeField] private float speed = 20f;

    private Vector3 flightEnd;
    private bool flying;

    public void FlyOver(Vector3 target)
    {
        Vector3 direction = flightDirection.normalized;
        transform.position = target - direction * flyDistance;
        flightEnd = target + direction * flyDistance;
        flying = true;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (!flying)
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, flightEnd, speed * Time.deltaTime);
        if (transform.position == flightEnd)
        {
            flying = false;
            gameObject.SetActive(false);
        }
    }
}
