/*
 * Returns the assigned ToggleGroup, otherwise fetching and caching the one on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UsablesToggleGroup : MonoBehaviour
{
    [SerializeField] ToggleGroup myToggleGroup;

    public ToggleGroup GetToggleGroup()
    {
        return myToggleGroup ?? (myToggleGroup = GetComponent<ToggleGroup>());
    }
}
