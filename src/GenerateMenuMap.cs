/*
 * Component with no members; it adds nothing beyond being a MonoBehaviour.
 */
using UnityEngine;

public class GenerateMenuMap : MonoBehaviour
{
}
