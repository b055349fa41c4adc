/*
 * An enemy type with an empty body, so all of its behavior comes from StupidEnemy.
 */
using UnityEngine;

public class ZombieBoss : StupidEnemy
{
}
