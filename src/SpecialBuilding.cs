/*
 * Declares an empty Unity component with no fields, methods or behaviour of its own.
 */
using Sirenix.OdinInspector;
using UnityEngine;




public class SpecialBuilding : MonoBehaviour
{
}
