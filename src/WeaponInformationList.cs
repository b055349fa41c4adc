/*
 * Asset-menu-creatable database that adds nothing to AbstractScriptableObjectDatabase.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Weapon Information List")]
public class WeaponInformationList : AbstractScriptableObjectDatabase
{

}
