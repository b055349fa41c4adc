/*
 * Empty component: declares no fields, methods or Unity callbacks.
 */
using Sirenix.OdinInspector; 
using UnityEngine;

public sealed class JumpTesting : MonoBehaviour
{
  
}
