// Stand-in for UnityEngine.Grid and UnityEngine.Tilemaps (Tilemap, TileBase, Tile): a tilemap holds a tile, colour and
// flags per cell and maps between cells and world points from its Grid's cell size and its transform; drawing is inert.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        public enum CellLayout { Rectangle, Hexagon, Isometric, IsometricZAsY }
        public enum CellSwizzle { XYZ, XZY, YXZ, YZX, ZXY, ZYX }
        public virtual Vector3 cellSize { get; set; } = new Vector3(1, 1, 0);
        public virtual Vector3 cellGap { get; set; }
        public CellLayout cellLayout { get; set; }
        public CellSwizzle cellSwizzle { get; set; }

        /// <summary>
        /// Every cell layout and swizzle is mapped as a plain rectangle here, with cell size plus
        /// gap per axis, unlike Unity, whose hexagon and isometric layouts offset and skew cells
        /// differently.
        /// </summary>
        public Vector3 CellToLocal(Vector3Int cell) => new Vector3(cell.x * (cellSize.x + cellGap.x), cell.y * (cellSize.y + cellGap.y), cell.z * (cellSize.z + cellGap.z));
        public Vector3Int LocalToCell(Vector3 local) => new Vector3Int(Floor(local.x, cellSize.x + cellGap.x), Floor(local.y, cellSize.y + cellGap.y), Floor(local.z, cellSize.z + cellGap.z));
        static int Floor(float v, float size) => size == 0 ? 0 : Mathf.FloorToInt(v / size);
        public Vector3 CellToWorld(Vector3Int cell) => transform.TransformPoint(CellToLocal(cell));
        public Vector3Int WorldToCell(Vector3 world) => LocalToCell(transform.InverseTransformPoint(world));
        public Vector3 LocalToWorld(Vector3 local) => transform.TransformPoint(local);
        public Vector3 WorldToLocal(Vector3 world) => transform.InverseTransformPoint(world);
        public Vector3 GetLayoutCellCenter() => cellSize * 0.5f;
    }

    public sealed class Grid : GridLayout
    {
        public Vector3 GetCellCenterLocal(Vector3Int position) => CellToLocal(position) + GetLayoutCellCenter();
        public Vector3 GetCellCenterWorld(Vector3Int position) => LocalToWorld(GetCellCenterLocal(position));
    }
}

namespace UnityEngine.Tilemaps
{
    [Flags] public enum TileFlags { None = 0, LockColor = 1, LockTransform = 2, InstantiateGameObjectRuntimeOnly = 4, KeepGameObjectRuntimeOnly = 8, LockAll = 3 }

    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public enum ColliderType { None, Sprite, Grid }
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public TileFlags flags { get; set; } = TileFlags.LockColor;
        public ColliderType colliderType { get; set; } = ColliderType.Sprite;
        public GameObject gameObject { get; set; }
    }

    public sealed class Tilemap : GridLayout
    {
        sealed class Cell { public TileBase tile; public Color color = Color.white; public TileFlags flags; }
        readonly Dictionary<Vector3Int, Cell> cells = new Dictionary<Vector3Int, Cell>();

        public GridLayout layoutGrid { get { var g = GetComponentInParent<Grid>(); return g != null ? (GridLayout)g : this; } }
        public override Vector3 cellSize { get => layoutGrid == this ? base.cellSize : layoutGrid.cellSize; set => base.cellSize = value; }
        public override Vector3 cellGap { get => layoutGrid == this ? base.cellGap : layoutGrid.cellGap; set => base.cellGap = value; }
        public Color color { get; set; } = Color.white;
        public Vector3 tileAnchor { get; set; } = new Vector3(0.5f, 0.5f, 0f);
        /// <summary>
        /// Setting the origin is ignored here, unlike Unity, where it moves the tilemap's bounds.
        /// </summary>
        public Vector3Int origin { get => cellBounds.position; set { } }
        public Vector3Int size => cellBounds.size;
        public BoundsInt cellBounds
        {
            get
            {
                if (cells.Count == 0) return new BoundsInt(Vector3Int.zero, Vector3Int.zero);
                int minX = int.MaxValue, minY = int.MaxValue, minZ = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue, maxZ = int.MinValue;
                foreach (var p in cells.Keys)
                {
                    minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y); minZ = Math.Min(minZ, p.z);
                    maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y); maxZ = Math.Max(maxZ, p.z);
                }
                return new BoundsInt(new Vector3Int(minX, minY, minZ), new Vector3Int(maxX - minX + 1, maxY - minY + 1, maxZ - minZ + 1));
            }
        }
        public Bounds localBounds { get { var b = cellBounds; var min = CellToLocal(b.position); var max = CellToLocal(b.position + b.size); var r = new Bounds(); r.SetMinMax(min, max); return r; } }

        public Vector3 GetCellCenterLocal(Vector3Int position) => CellToLocal(position) + Vector3.Scale(tileAnchor, cellSize);
        public Vector3 GetCellCenterWorld(Vector3Int position) => LocalToWorld(GetCellCenterLocal(position));

        public TileBase GetTile(Vector3Int position) => cells.TryGetValue(position, out var c) ? c.tile : null;
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;
        public bool HasTile(Vector3Int position) => cells.ContainsKey(position);
        public Sprite GetSprite(Vector3Int position) => (GetTile(position) as Tile)?.sprite;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) { cells.Remove(position); return; }
            var t = tile as Tile;
            cells[position] = new Cell { tile = tile, color = t != null ? t.color : Color.white, flags = t != null ? t.flags : TileFlags.LockColor };
        }

        public void SetTiles(Vector3Int[] positionArray, TileBase[] tileArray)
        {
            for (int i = 0; i < positionArray.Length; i++) SetTile(positionArray[i], tileArray[i]);
        }

        public void SetTilesBlock(BoundsInt position, TileBase[] tileArray)
        {
            int i = 0;
            for (int z = position.zMin; z < position.zMax; z++)
                for (int y = position.yMin; y < position.yMax; y++)
                    for (int x = position.xMin; x < position.xMax; x++, i++)
                        SetTile(new Vector3Int(x, y, z), i < tileArray.Length ? tileArray[i] : null);
        }

        public TileBase[] GetTilesBlock(BoundsInt bounds)
        {
            var result = new List<TileBase>();
            for (int z = bounds.zMin; z < bounds.zMax; z++)
                for (int y = bounds.yMin; y < bounds.yMax; y++)
                    for (int x = bounds.xMin; x < bounds.xMax; x++)
                        result.Add(GetTile(new Vector3Int(x, y, z)));
            return result.ToArray();
        }

        public void ClearAllTiles() => cells.Clear();
        public void RefreshTile(Vector3Int position) { }
        public void RefreshAllTiles() { }
        /// <summary>
        /// Nothing to compress here, because cellBounds is always rebuilt from the occupied cells,
        /// while Unity's bounds keep their old extent after tiles are removed until this call.
        /// </summary>
        public void CompressBounds() { }
        public int GetUsedTilesCount() { var s = new HashSet<TileBase>(); foreach (var c in cells.Values) s.Add(c.tile); return s.Count; }

        public Color GetColor(Vector3Int position) => cells.TryGetValue(position, out var c) ? c.color : Color.white;
        /// <summary>Sets a cell's colour unless its flags lock the colour (as a Tile's default flags do).</summary>
        public void SetColor(Vector3Int position, Color color) { if (cells.TryGetValue(position, out var c) && (c.flags & TileFlags.LockColor) == 0) c.color = color; }
        public TileFlags GetTileFlags(Vector3Int position) => cells.TryGetValue(position, out var c) ? c.flags : TileFlags.None;
        public void SetTileFlags(Vector3Int position, TileFlags flags) { if (cells.TryGetValue(position, out var c)) c.flags = flags; }
        public void AddTileFlags(Vector3Int position, TileFlags flags) { if (cells.TryGetValue(position, out var c)) c.flags |= flags; }
        public void RemoveTileFlags(Vector3Int position, TileFlags flags) { if (cells.TryGetValue(position, out var c)) c.flags &= ~flags; }
    }

    public sealed class TilemapRenderer : Renderer
    {
        public enum Mode { Chunk, Individual }
        public enum SortOrder { BottomLeft, BottomRight, TopLeft, TopRight }
        public Mode mode { get; set; }
        public SortOrder sortOrder { get; set; }
    }
}
