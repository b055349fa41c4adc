/*
 * A category asset whose entries come from an assigned scriptable object list, cast to
 * encyclopedia entries.
 */
using UnityEngine;


[CreateAssetMenu(menuName ="RA/Encyclopedia/Generic Category")]
public class GenericEncyclopediaCategory : EncyclopediaCategory
{
	[SerializeField] AbstractScriptableObjectList contents;

    public override IEncyclopediaEntry[] Contents => contents.Objects<IEncyclopediaEntry>();
}
