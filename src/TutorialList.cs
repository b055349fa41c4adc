/*
 * A database asset that the index panel reads tutorial pages from; it adds nothing to its base
 * class.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/TutorialList")]
public class TutorialList : AbstractScriptableObjectDatabase
{
}
