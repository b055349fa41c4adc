/*
 * Keeps serialized references to ScriptableObject assets on a scene component.
 */
using UnityEngine;

public class ScriptableObjectInjector : MonoBehaviour
{
    [SerializeField]
    ScriptableObject[] injects;
}
