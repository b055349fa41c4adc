/*
 * Holds a building's height as a public value other code can read.
 */
using UnityEngine;

public class BuildingHeightController : MonoBehaviour
{
    public float BuildingHeight;
}
