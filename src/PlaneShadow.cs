/*
 * Shifts this object once by a fixed offset, waiting one frame so the offset is added to its
 * position after the first frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaneShadow : MonoBehaviour
{
    [SerializeField] private Vector3 offset;

    private IEnumerator Start()
    {
        yield return null;
        transform.position = transform.position + offset;
    }
}
