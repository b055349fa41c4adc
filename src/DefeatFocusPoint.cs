/*
 * An empty component with no fields or methods; only its presence on a GameObject can matter.
 */
using UnityEngine;

public class DefeatFocusPoint : MonoBehaviour
{
    
}
