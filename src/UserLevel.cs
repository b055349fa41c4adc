/*
 * Declares an empty UserLevel class with no members or behaviour.
 */
using Newtonsoft.Json;
using UnityEngine;

public class UserLevel
{
}
