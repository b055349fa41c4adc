/*
 * Database asset that loading searches by GUID for weapon mod factories.
 */
using UnityEngine;

public class WeaponModList : AbstractScriptableObjectDatabase
{

}
