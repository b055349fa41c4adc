/*
 * On each enable, writes a fixed serialized value into the sibling Animator's velocity float
 * parameter.
 */
using UnityEngine;

public class SetRunningAnimationSpeed : MonoBehaviour
{
    [SerializeField]
    private float targetSpeed;

    void OnEnable()
    {
        GetComponent<Animator>().SetFloat("velocity", targetSpeed);
    }
}
