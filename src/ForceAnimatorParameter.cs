/*
 * Sets one bool parameter on the sibling Animator once, at Start.
 */
using UnityEngine;

public class ForceAnimatorParameter : MonoBehaviour
{
    [SerializeField]
    private string parameter;

    [SerializeField]
    private bool state;

    private void Start()
    {
        GetComponent<Animator>().SetBool(parameter, state);
    }
}
