/*
 * Clears fog-of-war tiles around registered fog removers while a wave runs. Each frame, every
 * active remover not already covered has the union of rectangles from its shapes revealed: cells
 * fade to alpha 0 with DOTween and their world centres are raised through RevealedWorldPosition.
 * Revealed cells and the largest radius handled per cell are cached, and both caches are emptied
 * when FogOfWarGrid refills the fog.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Linq;
using Sirenix.OdinInspector;

public class FogClearingManager : MonoBehaviour
{
    [SerializeField]
    private Ease fadeEase;

    [SerializeField]
    private float fadeSpeed;

    [SerializeField]
    private Vector2Int[] cutoutShapes;

    private Tilemap tilemap;

    private FogOfWarGrid fogOfWarGrid;

    private RAGameManager gameManager;
    [SerializeField] private float shapeScale;
    private Vector2Int[] adjustedShapes;
    
    public event System.Action<Vector3> RevealedWorldPosition;

    /// <summary>
    /// Cells already faded; each cell is tweened and reported at most once until the map is
    /// refilled.
    /// </summary>
    private readonly HashSet<Vector3Int> RevealedPositions = new HashSet<Vector3Int>();
    /// <summary>
    /// Per cell, the RadiusValue of the largest remover processed there, so a remover in a cell
    /// already cleared by an equal or larger one is skipped.
    /// </summary>
    private readonly Dictionary<Vector3Int, int> CheckedPositions = new Dictionary<Vector3Int, int>();
    private readonly List<RemoveFog> fogRemovers = new List<RemoveFog>();
    private readonly List<RemoveFog> cachedFogRemovers = new List<RemoveFog>();

    public Vector2Int[] CutoutShapes => cutoutShapes;

    public bool IgnoreTimescale { get; set; }


    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        tilemap = GetComponentInChildren<Tilemap>();
        fogOfWarGrid = GetComponent<FogOfWarGrid>();
        fogOfWarGrid.OnFilledMapWithFog += OnFilledMapWithFog;
        // Runs the setter once so adjustedShapes is built from the serialized scale before Update
        // reads it.
        ShapeScale = ShapeScale;
    }

    private void OnFilledMapWithFog()
    {
        RevealedPositions.Clear();
        CheckedPositions.Clear();
    }

    public void RegisterFogRemover(RemoveFog remover)
    {
        fogRemovers.Add(remover);
    }

    public void DeregisterFogRemover(RemoveFog remover)
    {
        if (remover != null)
        {
            fogRemovers.Remove(remover);
        }
    }

    public float ShapeScale
    {
        get => shapeScale;
        set
        {
            shapeScale = value;
            // Each shape is scaled and truncated toward zero; with scale 1.5, (3,2) becomes (4,3).
            adjustedShapes = cutoutShapes.Select(s =>
                new Vector2Int((int) (s.x * ShapeScale), (int) (s.y * ShapeScale))).ToArray();
        }
    }

    private void Update()
    {
        if (!gameManager.WaveInfo.IsWaveRunning) return;

        cachedFogRemovers.Clear();
        // Iterates a copy so removers registering or deregistering during the loop do not change
        // the list being enumerated.
        cachedFogRemovers.AddRange(fogRemovers);

        foreach (var fogRemover in cachedFogRemovers)
        {
            if (fogRemover == null) continue;

            if (!fogRemover.gameObject.activeInHierarchy) continue;

            var pos = fogRemover.transform.position;
            var tilePos = tilemap.WorldToCell(pos);
            tilePos.z = 0;

            var hasChecked = CheckedPositions.ContainsKey(tilePos);

            if (hasChecked && CheckedPositions.TryGetValue(tilePos, out var checkedRadius))
            {
                if (fogRemover.RadiusValue <= checkedRadius) continue;
            }

            var checkingPosition = tilePos;
            var pos3Int = tilePos;

            var checkShapes = fogRemover.UseOwnShape ? fogRemover.CustomShape : adjustedShapes;

            foreach (var shape in checkShapes)
            {
                // A shape (x, y) is a half-extent: at cell (5,5), shape (2,1) reveals x 3..7 and y
                // 4..6, 15 cells.
                for (var y = checkingPosition.y - shape.y; y <= checkingPosition.y + shape.y; ++y)
                {
                    for (var x = checkingPosition.x - shape.x; x <= checkingPosition.x + shape.x; ++x)
                    {
                        pos3Int.x = x;
                        pos3Int.y = y;
                        RevealTile(pos3Int);
                    }
                }
            }

            if (hasChecked)
            {
                CheckedPositions[tilePos] = fogRemover.RadiusValue;
            }
            else
            {
                CheckedPositions.Add(tilePos, fogRemover.RadiusValue);
            }
        }
    }

    private void RevealTile(Vector3Int tilePos)
    {
        if (RevealedPositions.Contains(tilePos)) return;

        // Clearing the flags drops LockColor so SetColor can change the tile's colour.
        tilemap.SetTileFlags(tilePos, TileFlags.None);
        var color = tilemap.GetColor(tilePos);
        color.a = 0;

        // The getter reads the live colour each step, and SetUpdate(IgnoreTimescale) lets the fade
        // run on unscaled time when set.
        DOTween.To(() => tilemap.GetColor(tilePos), x => tilemap.SetColor(tilePos, x), color, fadeSpeed).SetEase(fadeEase).SetUpdate(IgnoreTimescale);
        RevealedPositions.Add(tilePos);
        RevealedWorldPosition?.Invoke(tilemap.GetCellCenterWorld(tilePos));
    }

    [Button()]
    public void RevealAllTiles()
    {
        foreach (var pos in tilemap.cellBounds.allPositionsWithin)
        {
            RevealTile(pos);
        }
    }
}
