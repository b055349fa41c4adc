/*
 * Database asset, creatable from the asset menu, that loading searches by GUID for weapon types.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Weapon Type List")]
public class WeaponTypeList : AbstractScriptableObjectDatabase
{

}
