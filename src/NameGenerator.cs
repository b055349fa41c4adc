/*
 * Asset that returns a random entry from its serialized name list, or an empty string when the
 * list is empty.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Name Gen Definition")]
public class NameGenerator : ScriptableObject
{
    [SerializeField]
    private string[] possibleNames;

    public string RandomName()
    {
        if (possibleNames.Length != 0)
        {
            // The int overload of Random.Range excludes its upper bound, so indexes run from 0 to
            // Length - 1.
            return possibleNames[Random.Range(0, possibleNames.Length)];
        }

        return string.Empty;
    }
}
