/*
 * Empty marker component that OrbitalLaser adds to the enemy it is currently targeting.
 */
using UnityEngine;

public class OrbitalLaserTarget : MonoBehaviour
{
}
