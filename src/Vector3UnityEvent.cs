/*
 * Declares a concrete UnityEvent with a Vector3 argument so it can be serialized.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Vector3UnityEvent : UnityEvent<Vector3>
{

}
