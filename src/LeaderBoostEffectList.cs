/*
 * Database asset type for leader boost effects, with nothing added to its base.
 */
using UnityEngine;

public class LeaderBoostEffectList : AbstractScriptableObjectDatabase
{
    
}
