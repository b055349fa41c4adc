using UnityEngine;

/// <summary>
/// Dirty Singleton to hold prefab references that can be persisted through Awakes & Loadings
/// </summary>
public class PrefabHolder : MonoBehaviour {
    /// <summary>
    /// The only instance (should be) in the game, yes a held static reference
    /// </summary>
    public static PrefabHolder Instance { get; private set; }

    [SerializeField] private GameObject[] partItems;
    private void Awake() {
        // if there is an instance and it is not the current
        if (Instance != null && Instance != this)
        {
            // present itself to the destroyer!
            Destroy(this);
            return;
        }
        // or well register yourself then!
        Instance = this;
    }

    public GameObject GetPartItem()
    {
        return partItems[Random.Range(0, partItems.Length)];
    }
    
    public GameObject[] GetPartItems()
    {
        return partItems;
    }
}
