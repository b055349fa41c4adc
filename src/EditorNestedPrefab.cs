/*
 * Keeps one instance of a chosen prefab as this object's child, in both the editor and play mode:
 * Awake spawns it when playing and Start spawns it when editing. Spawning first destroys every
 * existing child, then instantiates the prefab and resets it to sit at this object's origin. For
 * UI prefabs it also stretches the instance to fill the parent rect, and finally it sets a
 * building height on the instance. The spawned instance and the last spawned prefab are
 * serialized, so they persist with the scene.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[SelectionBase]
[ExecuteInEditMode]
public class EditorNestedPrefab : MonoBehaviour
{
    [SerializeField] GameObject prefab;
    [HideInInspector]
    [SerializeField] GameObject oldPrefab;

    /// <summary>
    /// Odin's HideIf reads this flag to hide the height override when the spawned prefab has no
    /// BuildingHeightController. CheckBuildingHeight updates it on each spawn.
    /// </summary>
    bool HideBuildingHeight = false;
    [HideIf("HideBuildingHeight", true)]
    public float BuildingHeightOverride;

    [SerializeField] [HideInInspector] GameObject spawnedObject;
    

    void Awake()
    {
        if (Application.isPlaying)
        {
            SpawnPrefab();

        }
    }

    void Start()
    {
        if (!Application.isPlaying)
        {
            SpawnPrefab();
        }
    }

    public void SpawnPrefab()
    {
        ForceDespawnPrefab();

        if (prefab != null)
        {
            spawnedObject = Instantiate(prefab, transform.position, Quaternion.identity, transform);
            MaintainPosition();
            CheckBuildingHeight();
            oldPrefab = prefab;
        }
    }

    void MaintainPosition()
    {
        var instanceTransform = spawnedObject.transform;
        instanceTransform.localPosition = Vector3.zero;
        // Scale is taken from the prefab asset's own local scale.
        instanceTransform.localScale = prefab.transform.localScale;

        var rectTransform = spawnedObject.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            // Anchors at 0 and 1 with zero offsets stretch the instance to fill the parent rect
            // exactly.
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.pivot = new Vector2(0.5f,0.5f);
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            rectTransform.localScale = Vector3.one;

            ScaleToSpriteSizeAdjustment scaleHelper  = spawnedObject.GetComponent<ScaleToSpriteSizeAdjustment>();
            if (scaleHelper)
                scaleHelper.RescaleAllChildren();
        }
        else
        {
            instanceTransform.localPosition = Vector3.zero;
        }
    }

    public void ForceDespawnPrefab()
    {

        // Children are removed from last to first because destroying one shifts the indices of
        // those after it.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            if(child != transform)
                DestroyImmediate(child.gameObject);
        }
        spawnedObject = null;
    }

    void CheckBuildingHeight()
    {
        BuildingHeightController heightController = spawnedObject.GetComponent<BuildingHeightController>();

        if(heightController == null)
        {
            HideBuildingHeight = true;
        }
        else
        {
            HideBuildingHeight = false;
        }

        if (heightController != null)
        {
            // An override of 0 or less means none, so the height comes from the prefab asset's
            // controller. Any positive value is used instead.
            if (BuildingHeightOverride > 0)
            {
                heightController.BuildingHeight = BuildingHeightOverride;
            }
            else
            {
                heightController.BuildingHeight = prefab.GetComponent<BuildingHeightController>().BuildingHeight;
            }
        }
    }
}
