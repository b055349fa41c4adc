/*
 * Database asset type for difficulties; all of its behaviour is inherited.
 */
using UnityEngine;

public class DifficultyList : AbstractScriptableObjectDatabase
{
}
