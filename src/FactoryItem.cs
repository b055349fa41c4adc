/*
 * A product travelling on the factory's conveyors: Move carries it at a speed to a point and then
 * calls back; its sort order follows its height on the screen.
 */
using System;
using UnityEngine;

public class FactoryItem : MonoBehaviour
{
    private PerspectiveSortOrder sortOrder;
    private Vector3 moveTarget;
    private float moveSpeed;
    private Action onArrived;
    private bool moving;

    public PerspectiveSortOrder SortOrder
    {
        get
        {
            if (sortOrder == null)
            {
                sortOrder = GetComponent<PerspectiveSortOrder>();
                if (sortOrder == null)
                {
                    sortOrder = gameObject.AddComponent<PerspectiveSortOrder>();
                }
            }

            return sortOrder;
        }
    }

    public void Move(Vector3 target, float speed, Action arrived)
    {
        moveTarget = target;
        moveSpeed = speed;
        onArrived = arrived;
        moving = true;
    }

    private void Update()
    {
        if (!moving)
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, moveTarget, moveSpeed * Time.deltaTime);
        if (transform.position != moveTarget)
        {
            return;
        }

        moving = false;
        var arrived = onArrived;
        onArrived = null;
        arrived?.Invoke();
    }
}
