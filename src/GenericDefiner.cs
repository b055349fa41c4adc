/*
 * Filter keeping lootables that carry a component whose type name matches the serialized typeName.
 */
using System.Linq;
using UnityEngine;

public class GenericDefiner : AbstractProgressLootableDefiner
{
    [SerializeField]
    private string typeName;
    public override ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables)
    {
        // Uses the string overload of GetComponent; if the name matches nothing, the result is
        // empty.
        return progressLootables.Where(t => t.GetComponent(typeName) != null).ToArray();
    }
}
