/*
 * Covers the map with fog tiles whenever map generation reports a new size: the tilemap is
 * cleared, a padded block around the map's bounds is filled with fillTile, and OnFilledMapWithFog
 * is raised so listeners can reset their reveal state.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class FogOfWarGrid : MonoBehaviour
{
    [SerializeField]
    private Vector3Int addidionalSizeToMap;

    [SerializeField]
    private TileBase fillTile;

    private BoundsInt fillBounds;
    private Tilemap tilemap;
    private TileBase[] fillArray;
    private Transform myTransform;
    
    private MapGeneration.MapGenerationCoordinator mapGen;

    public event System.Action OnFilledMapWithFog;

    
    private void Start()
    {
        myTransform = transform;
        tilemap = GetComponentInChildren<Tilemap>();
        mapGen = GameObjectSingleton<MapGeneration.MapGenerationCoordinator>.Instance;
        mapGen.MapResized += MapResized;
    }

    private void OnDestroy()
    {
        if (mapGen != null)
        {
            mapGen.MapResized -= MapResized;
        }
    }

    private void MapResized(Bounds bounds)
    {
        tilemap.ClearAllTiles();       

        var center = tilemap.WorldToCell(bounds.center);
        var bottomLeftCellPos = tilemap.WorldToCell(bounds.min);

        // Twice the cell distance from the bottom-left corner to the centre plus padding; e.g.
        // centre (10,8), corner (0,0), padding (2,2) give size (24,20), and the block starts at
        // (-2,-2).
        var size = (center - bottomLeftCellPos + addidionalSizeToMap)*2;
        size.z = 1;
        //add padding around the map fitting map
        
        fillBounds.size = size;

        center.x = center.x - fillBounds.size.x/2;
        center.y = center.y - fillBounds.size.y/2;
        fillBounds.position = center;
        
        UpdateFillBounds();
        Fill();

        
        OnFilledMapWithFog?.Invoke();
    }

    

    public void UpdateFillBounds()
    {
        // SetTilesBlock needs one tile per cell in the block, so the array length is x*y*z.
        fillArray = new TileBase[(fillBounds.size.x * fillBounds.size.y * fillBounds.size.z)];
        for (var index = 0; index < fillArray.Length; index++)
        {
            fillArray[index] = fillTile;
        }
    }

    public void Fill()
    {
        tilemap.SetTilesBlock(fillBounds, fillArray);
    }
}
