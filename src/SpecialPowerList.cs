/*
 * Database asset for special powers, creatable from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Special Power List")]
public class SpecialPowerList : AbstractScriptableObjectDatabase
{
}
