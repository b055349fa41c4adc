/*
 * Asset database of scriptable objects, created from the Base Equip List menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Base Equip List")]
public class BaseItemList : AbstractScriptableObjectDatabase
{
}
