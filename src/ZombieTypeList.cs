/*
 * Zombie Type List asset, made from the asset menu; adds nothing to its base.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Zombies/Zombie Type List")]
public class ZombieTypeList : AbstractScriptableObjectDatabase
{

}
