/*
 * Empty marker component whose presence BossKeyLoot looks for in the scene.
 */
using UnityEngine;

public sealed class Boss : MonoBehaviour {}
