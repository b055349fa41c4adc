/*
 * Builds a grid of tile prefabs inside a coroutine. It creates an empty Tile per grid cell and
 * stamps forced and first-pass clusters. It then grows the map one tile at a time from
 * TileHistory, matching each new prefab's connections to its occupied neighbours and rolling back
 * the latest placement when a step fails or a road chain is sealed off. Afterwards it joins
 * connections until every cell is reachable from the first tile, snapshots the playable tiles, can
 * ring the grid with border tiles, and destroys joiner objects left inactive. Tiles, TileHistory
 * and RoadChains are shared across the steps, so the steps must run in the order generationRoutine
 * gives.
 */
using MapGeneration;
using RandomNumberGeneration;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TileMapGenerator : MonoBehaviour {

    [Header("Debug")]
    [SerializeField] private bool debugMode;
    /// <summary>
    /// Read only in debug mode and must parse as an int; when left empty, Start fills it with a
    /// tick-derived value, so the seed in use shows in the inspector.
    /// </summary>
    [SerializeField] private string debugSeed;
    #region Exposed Variables
    public TileMapGenSetting Settings;
    public Vector2 gridSize = Vector2.zero;
    #endregion

    public List<Tile> PlayableTiles = new List<Tile>();
    /// <summary>
    /// When true, MakeMapPathable and ForceJoinAllConnections return at once; generationRoutine
    /// sets it back to false near the end of each run, so a caller must set it again before the
    /// next Generate.
    /// </summary>
    public bool IgnoreTileConnectingPass { get; set; } = false;

    #region Hidden Variables
    public List<Tile> Tiles = new List<Tile>();
    /// <summary>
    /// Occupied tiles in placement order, used as a stack: Expand searches it newest first for a
    /// tile to grow from, and Rollback undoes its last entry.
    /// </summary>
    private List<Tile> TileHistory = new List<Tile>();
    /// <summary>
    /// Groups of tiles linked through road connections, rebuilt by FindRoadChains after each
    /// placement or rollback and read by IsLegalMap.
    /// </summary>
    private List<RoadChain> RoadChains = new List<RoadChain>();
    private Transform mapPivot;
    /// <summary>
    /// Set by Rollback so that the next Expand refills the cell just cleared instead of searching
    /// TileHistory; Expand clears it again.
    /// </summary>
    private bool recentlyRolledBack = false;
    private Tile recentlyRolledBackTile;
    private Tile RecentestPlacedTile;
    private MapGenerationCoordinator mapGen;

    private RandomNumberGeneration.Random tileMapRandom;

    #endregion

    #region MonoBehaviour
    private void Start() {
        mapPivot = transform;
        mapGen = SingletonLookup.Instance.InstanceOfType<MapGenerationCoordinator>();

        if (mapGen != null) {
            mapGen.MapDoneLoading += AdjustScale;
        }

        if (debugMode) {
            // With no seed given, the tick count modulo int.MaxValue becomes the seed and is
            // written back to debugSeed, so the parse below has digits to read.
            debugSeed = debugSeed == string.Empty ? (DateTime.UtcNow.Ticks % int.MaxValue).ToString() : debugSeed;
            MapGeneratorRandomInstance.InitState(debugSeed == string.Empty ? (int)(DateTime.UtcNow.Ticks % int.MaxValue) : int.Parse(debugSeed));
        }
    }

    private void OnDestroy() {
        if (mapGen != null) {
            mapGen.MapDoneLoading -= AdjustScale;
        }
    }


    /// <summary>
    /// In debug mode Space advances generation by one step: an illegal map is rolled back, a map
    /// with no open tiles gets its pathing pass, and otherwise one tile is added. Q runs the whole
    /// fill pass and Z undoes the last tile.
    /// </summary>
    private void Update() {
        if (debugMode) {
            if (Input.GetKeyDown(KeyCode.Space)) {
                if (!IsLegalMap())
                    Rollback();
                else {
                    if (Tiles.Where(t => t.Status == TileStatus.Open).ToArray().Length == 0)
                        MakeMapPathable();
                    else
                        Expand();
                }
            }

            if (Input.GetKeyDown(KeyCode.Q)) {
                StartCoroutine(FillMapWithTiles());
            }

            if (Input.GetKeyDown(KeyCode.Z)) {
                Rollback();
            }
        }
    }
    #endregion

    public void SetGridSize(int width, int height) {
        gridSize = new Vector2(width, height);
        // Moves the pivot down by the scaled map height, so that once scaled the top of the grid
        // meets the old y; a height of 10, TileSize.y of 1 and finalScale of 0.5 put the pivot at
        // y = -5.
        transform.position = new Vector2(transform.position.x, -height * Settings.TileSize.y * Settings.finalScale);
    }

    /// <summary>
    /// Scale goes back to one here because PlaceTile computes positions from the unscaled TileSize;
    /// AdjustScale applies finalScale once the coordinator raises MapDoneLoading.
    /// </summary>
    public void CleanUp(){
        foreach (Transform t in transform) {
            Destroy(t.gameObject);
        }
        recentlyRolledBack = false;
        recentlyRolledBackTile = null;
        RecentestPlacedTile = null;
        transform.localScale = Vector3.one;
    }

    public void Generate(Action callback) {
        // A new generator is built from the shared seed for each run, so every random choice in
        // one generation comes from this one sequence.
        tileMapRandom = new RandomNumberGeneration.Random(MapGeneratorRandomInstance.CurrentSeed);
        StartCoroutine(generationRoutine(callback));
    }

    /// <summary>
    /// Each yield return null lets a frame pass between steps, which also lets objects passed to
    /// Destroy in one step go before the next; a yielded IEnumerator runs to its end before this
    /// routine continues.
    /// </summary>
    private System.Collections.IEnumerator generationRoutine(Action callback) {
        //cleans up current gen
        CleanUp();

        GenerateEmptyCoordinates();
        yield return PlaceForcedTiles();
        yield return null;
        yield return PlaceRequiredFirstPassTiles();
        yield return null;
        yield return PlaceRegularFirstPassTiles();
        yield return null;
        yield return FillMapWithTiles();
        yield return null;
        // The reachable count is compared with gridSize.x * gridSize.y, so this has to run before
        // GenerateBorder adds tiles outside the grid.
        MakeMapPathable();
        yield return null;
        // Snapshot taken before any border exists; GenerateBorder uses it to tell border tiles
        // from playable ones.
        FinaliseGameTileList();
        yield return null;

        if (Settings.GenerateEdgeTiles)
            yield return GenerateBorder();

        yield return null;
        IgnoreTileConnectingPass = false;
        yield return null;
        CleanupUnnusedConnections();
        callback?.Invoke();
    }

    private void AdjustScale() {
        transform.localScale = Vector3.one * Settings.finalScale;
    }

    public void FinaliseGameTileList() {
        PlayableTiles = new List<Tile>(Tiles);
    }

    #region generation steps
    /// <summary>
    /// Forced clusters skip every occupancy and connection check and land at their fixed origins;
    /// PlaceTileCluster returns a bool, so each yield here only waits a frame.
    /// </summary>
    private System.Collections.IEnumerator PlaceForcedTiles() {
        foreach (ForcedTile c in Settings.forcedTiles) {
            yield return PlaceTileCluster(c.tilePrefab, c.origin, true);
        }
    }

    /// <summary>
    /// Rolls once per GenerationCount for each required package and keeps a random size-eligible
    /// cluster on success. It then places the chosen clusters in order with backtracking: a cluster
    /// that fits nowhere causes the previous one to be removed and retried at an origin it has not
    /// tried yet.
    /// </summary>
    private System.Collections.IEnumerator PlaceRequiredFirstPassTiles() {
        //gather a list of clusters that are required to be placed
        List<FirstPassTile> clustersToPlace = new List<FirstPassTile>();
        foreach (FirstPassPackage firstPass in Settings.firstPasses.Where(t => t.RequiredToPlace)) {
            //base it on maximum states they should spawn of x, or the default 8
            for (int i = 0; i < firstPass.GenerationCount; i++) {
                // chanceToGenerateEach is a fraction: 0.25 becomes 25, so the roll passes when it
                // comes out at 25 or lower.
                if (tileMapRandom.Next(1, 101) <= (firstPass.chanceToGenerateEach * 100)) {
                    // Clusters needing a larger map than gridSize are left out; if none is left,
                    // this roll adds nothing.
                    FirstPassTile[] validClusters = firstPass.possibleTiles.Where(t =>
                        gridSize.x >= t.minMapSize.x &&
                        gridSize.y >= t.minMapSize.y
                    ).ToArray();
                    if (validClusters.Length > 0) {
                        FirstPassTile newTile = validClusters[tileMapRandom.Next(0, validClusters.Length)];
                        clustersToPlace.Add(newTile);
                    }
                }
            }
        }

        List<FirstPassPlacementData> placementData = new List<FirstPassPlacementData>();

        // index is the cluster being placed; the loop ends when all are placed, or when the first
        // cluster fails and index drops to -1, leaving the rest unplaced.
        int index = 0;
        while (index < clustersToPlace.Count && index > -1) {
            FirstPassPlacementData currentPlacementData;
            // A slot that already has data belongs to a cluster being retried after a backtrack;
            // its TriedPositions carry over, so earlier origins are skipped. It is taken out of
            // the list and added back only on success.
            if (index < placementData.Count) {
                currentPlacementData = placementData[index];
                placementData.Remove(currentPlacementData);
            } else {
                currentPlacementData = new FirstPassPlacementData();
            }

            // Runs when PlaceTileClusterRandomly finishes. Trace with three clusters: clusters 0
            // and 1 are placed, placementData holds two entries and index is 2. Cluster 2 fits
            // nowhere, so index becomes 1 and cluster 1's tiles are cleared from the grid and from
            // TileHistory. The next pass reuses cluster 1's data to try a new origin, after which
            // cluster 2 starts again with fresh data.
            Action<bool> action = delegate (bool success) {
                index += success ? 1 : -1;
                if (index >= 0) {
                    if (success) {
                        placementData.Add(currentPlacementData);
                    } else {
                        TileHistory.RemoveAll(t => placementData[index].occupiedTiles.Contains(t));
                        placementData[index].ClearRepresentation();
                    }
                }
            };
            yield return PlaceTileClusterRandomly(clustersToPlace[index], currentPlacementData, action);
        }
    }

    /// <summary>
    /// Optional packages roll the same way, but each chosen cluster gets one attempt across the
    /// open tiles and is dropped when it fits nowhere.
    /// </summary>
    private System.Collections.IEnumerator PlaceRegularFirstPassTiles() {
        foreach (FirstPassPackage firstPass in Settings.firstPasses.Where(t => !t.RequiredToPlace)) {
            //base it on maximum states they should spawn of x, or the default 8
            for (int i = 0; i < firstPass.GenerationCount; i++) {
                if (tileMapRandom.Next(1, 101) <= (firstPass.chanceToGenerateEach * 100)) {
                    FirstPassTile[] validClusters = firstPass.possibleTiles.Where(t =>
                        gridSize.x >= t.minMapSize.x &&
                        gridSize.y >= t.minMapSize.y
                    ).ToArray();
                    if (validClusters.Length > 0) {
                        FirstPassTile newTile = validClusters[tileMapRandom.Next(0, validClusters.Length)];
                        yield return PlaceTileClusterRandomly(newTile, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tries random origins until the cluster fits. Without placement data, only open tiles are
    /// candidates. With it, any tile whose position is not in TriedPositions is a candidate,
    /// whatever its status, and each origin tried is recorded there.
    /// </summary>
    private System.Collections.IEnumerator PlaceTileClusterRandomly(FirstPassTile cluster, FirstPassPlacementData currentPlacementData, Action<bool> callback = null) {
        List<Tile> _tiles = Tiles.Where(t => t.Status == TileStatus.Open).ToList();
        if (currentPlacementData != null) {
            _tiles = Tiles.Where(t => currentPlacementData != null && !currentPlacementData.TriedPositions.Contains(t.pos)).ToList();
        }


        while (_tiles.Count > 0) {
            Tile baseTile = _tiles[tileMapRandom.Next(0, _tiles.Count)];
            Vector2 origin = baseTile.pos;

            if (currentPlacementData != null) {
                currentPlacementData.TriedPositions.Add(origin);
            }

            List<Vector2> positions = new List<Vector2>();
            if (PlaceTileCluster(cluster, origin, false, positions)) {
                if (currentPlacementData != null) {
                    foreach (var pos in positions) {
                        currentPlacementData.occupiedTiles.Add(GetTileAt(pos));
                    }
                }

                // A frame passes before the success callback fires.
                yield return null;
                callback?.Invoke(true);
                yield break;
            }

            _tiles.Remove(baseTile); //tried placing thing here, it will not fit, removed from check list
        }

        yield return null;
        Debug.Log("failed to place the tile");
        callback?.Invoke(false);
    }

    /// <summary>
    /// Per-cluster record for the required pass: the origins already tried and the tiles the
    /// cluster occupies, so a backtrack can undo exactly those tiles.
    /// </summary>
    public class FirstPassPlacementData {
        public List<Vector2> TriedPositions = new List<Vector2>();
        public FirstPassTile TileData;
        public List<Tile> occupiedTiles = new List<Tile>();

        /// <summary>
        /// Resets each occupied tile and destroys its spawned object; these tiles must also be
        /// dropped from TileHistory, as the backtracking callback does before calling this.
        /// </summary>
        public void ClearRepresentation() {
            foreach (Tile t in occupiedTiles) {
                t.ResetTile();
                Destroy(t.Representation.gameObject);
            }
            occupiedTiles.Clear();
        }
    }

    /// <summary>
    /// Alternates Expand and Rollback, one step per frame, until no tile is open and the map is
    /// legal; a step that leaves the map illegal is undone on the next loop before growth resumes.
    /// </summary>
    private System.Collections.IEnumerator FillMapWithTiles() {
        bool legalMap = true;
        List<Tile> allOpenTiles = Tiles.Where(t => t.Status == TileStatus.Open).ToList();
        // legalMap starts true, so when nothing is open the loop is skipped without checking
        // legality.
        while (allOpenTiles.Count > 0 || !legalMap) {
            if (legalMap) {
                Expand();
            } else {
                Rollback();
            }

            allOpenTiles = Tiles.Where(t => t.Status == TileStatus.Open).ToList();
            legalMap = IsLegalMap();

            yield return null;
        }
    }

    /// <summary>
    /// Flood-fills over road connections. Each outer pass starts from the first unvisited tile and
    /// follows road links to unvisited tiles, collecting those with at least one road connection
    /// into one chain. Tiles without road connections are visited and dropped, so each tile is
    /// taken from CopyOfTiles once per rebuild.
    /// </summary>
    private void FindRoadChains() {
        RoadChains.Clear();
        List<Tile> CopyOfTiles = new List<Tile>(Tiles);
        while (CopyOfTiles.Count > 0) {
            RoadChain roadChain = RoadChain.Empty;
            List<Tile> currentSearchTiles = new List<Tile>();
            currentSearchTiles.Add(CopyOfTiles[0]);

            while (currentSearchTiles.Count > 0) {
                Tile currTile = currentSearchTiles[0];

                if (CopyOfTiles.Contains(currTile)) {
                    CopyOfTiles.Remove(currTile);

                    Connection[] roadConnections = currTile.GetRoadConnections();
                    if (roadConnections.Length >= 1) {
                        roadChain.RoadTiles.Add(currTile);
                        foreach (Connection con in roadConnections) {
                            if (con.ConnectedTile != null) {
                                if (CopyOfTiles.Contains(con.ConnectedTile))
                                    currentSearchTiles.Add(con.ConnectedTile);
                            }
                        }
                    }
                }

                // A tile can be queued twice by two neighbours; the Contains check above skips the
                // second copy.
                currentSearchTiles.Remove(currTile);
            }

            if (roadChain.RoadTiles.Count > 0) {
                RoadChains.Add(roadChain);
            }
        }
    }
    #endregion

    #region legality
    /// <summary>
    /// A chain is legal when any of its road connections has no linked tile (for example at the
    /// grid edge) or leads to a tile that is not occupied, meaning the road can still grow. A chain
    /// whose road connections all lead to occupied tiles is sealed, and one such chain makes the
    /// whole map illegal.
    /// </summary>
    private bool IsLegalMap() {
        bool legalMap = true;
        foreach (RoadChain chain in RoadChains) {
            bool openTile = false; //checks with no open tiles, pointless
            bool fullyOccupiedTile = false;
            foreach (Tile t in chain.RoadTiles) {
                foreach (Connection con in t.GetRoadConnections()) {
                    if (con.ConnectedTile == null) {
                        openTile = true;
                    } else if (con.ConnectedTile.Status != TileStatus.Occupied) {
                        fullyOccupiedTile = true;
                    }
                }
            }

            if (!openTile && !fullyOccupiedTile) {
                legalMap = false;
            }
        }
        return legalMap;
    }

    /// <summary>
    /// Ensures that all the tiles on the map can reach eachother
    /// </summary>
    private void MakeMapPathable() {
        if (IgnoreTileConnectingPass) return;

        Tile[] pathableTiles = GetPathableTiles();
        // Each loop joins a random link from a reachable tile to an unreachable one, so the
        // reachable set grows by at least that neighbour until it covers the grid.
        while (pathableTiles.Length < gridSize.x * gridSize.y) {
            List<Connection> possibleConnections = new List<Connection>();
            foreach (Tile t in pathableTiles) {
                possibleConnections.AddRange(t.Connections);
            }
            Debug.Log("valid connections: " + possibleConnections.Count);
            // Only links leading out of the reachable set count; joining one inside it would not
            // grow anything.
            Connection[] valididtedConnections = possibleConnections.Where(t => !pathableTiles.Contains(t.ConnectedTile) && t.ConnectedTile != null).ToArray();
            Connection randomConnection = valididtedConnections[tileMapRandom.Next(0, valididtedConnections.Length)];
            JoinConnection(randomConnection);
            pathableTiles = GetPathableTiles();
        }
    }

    /// <summary>
    /// Road links and links opened by JoinConnection both count for reachability; no other type
    /// does.
    /// </summary>
    private bool IsPathableConnection(Connection con) {
        return (con.connectionType == ConnectionType.Road || con.connectionType == ConnectionType.Joined) && con.ConnectedTile != null;
    }

    /// <summary>
    /// Flood fill from Tiles[0], the (0,0) cell, across road or joined links; the start tile is
    /// counted even when it has no such link.
    /// </summary>
    private Tile[] GetPathableTiles() {
        List<Tile> _FinalTiles = new List<Tile>();
        List<Tile> _Search = new List<Tile>();
        _Search.Add(Tiles[0]);

        while (_Search.Count != 0) {
            Tile currTile = _Search[0];
            if (!_FinalTiles.Contains(currTile)) {
                Connection[] roadCons = currTile.Connections.Where(t => IsPathableConnection(t)).ToArray();
                if (roadCons.Length >= 1) {
                    foreach (Connection con in roadCons) {
                        if (con.ConnectedTile != null)
                            if (!_FinalTiles.Contains(con.ConnectedTile))
                                _Search.Add(con.ConnectedTile);
                    }
                }
                _FinalTiles.Add(currTile);
            }
            _Search.Remove(currTile);
        }
        return _FinalTiles.ToArray();
    }

    private void JoinConnection(Connection connectionToUse) {
        if (connectionToUse == null) return;

        // Both sides are marked Joined and both representations receive Join, so the opening shows
        // on each tile; the facing connection is found by the flipped direction.
        connectionToUse.connectionType = ConnectionType.Joined;
        connectionToUse.BaseTile.Representation.Join(connectionToUse.direction);

        if (connectionToUse.ConnectedTile != null) {
            Connection otherCon = connectionToUse.ConnectedTile.Connections.FirstOrDefault(t => t.direction == connectionToUse.direction.FlipDirection());
            if (otherCon == null) return;
            otherCon.connectionType = ConnectionType.Joined;
            otherCon.BaseTile.Representation.Join(otherCon.direction);
        }
    }

    private void ForceJoinAllConnections(Tile tile) {
        if (IgnoreTileConnectingPass) return;

        foreach (Connection con in tile.Connections) {
            JoinConnection(con);
        }
    }

    private void CleanupUnnusedConnections() {
        foreach (Tile t in Tiles) {
            t.Representation?.CleanUpUnusedConnections();
        }
    }

    #endregion

    #region creation and placement
    /// <summary>
    /// Cells are added with x in the outer loop and y in the inner one, so (0,0) is Tiles[0], which
    /// Expand and GetPathableTiles start from.
    /// </summary>
    private void GenerateEmptyCoordinates() {
        Tiles.Clear();
        TileHistory.Clear();

        Vector2 p = Vector2.one;
        for (int x = 0; x < (int)gridSize.x; x++) {
            p.x = x;
            for (int y = 0; y < (int)gridSize.y; y++) {
                p.y = y;
                Tiles.Add(new Tile(p));
            }
        }
    }

    /// <summary>
    /// Picks the cell to fill. After a rollback this is the cell just cleared. Otherwise it is a
    /// neighbour across an open road connection of the newest tile in TileHistory that has one,
    /// then across any open connection. Tiles[0] is the fallback for the first tile.
    /// </summary>
    private void Expand() {
        Tile newBaseTile = null;
        if (recentlyRolledBack) {
            newBaseTile = recentlyRolledBackTile;
            recentlyRolledBack = false;
        } else {
            for (int i = TileHistory.Count - 1; i >= 0; i--) {
                Connection[] cons = TileHistory[i].GetOpenRoadConnections().ToArray();
                if (cons.Length != 0) {
                    newBaseTile = cons[tileMapRandom.Next(0, cons.Length)].ConnectedTile;
                    break;
                }
            }
        }


        if (newBaseTile == null) {
            for (int i = TileHistory.Count - 1; i >= 0; i--) {
                Connection[] cons = TileHistory[i].GetOpenConnections().ToArray();
                if (cons.Length != 0) {
                    newBaseTile = cons[tileMapRandom.Next(0, cons.Length)].ConnectedTile;
                    break;
                }
            }
        }

        if (newBaseTile == null)
            newBaseTile = Tiles[0];

        RecentestPlacedTile = newBaseTile;
        // Connection types the new tile must match, taken from the facing sides of occupied
        // neighbours.
        ConnectionSpecification[] neededConnections = GetTileRequirements(newBaseTile);

        // Tile banks are tried in list order and prefabs within a bank at random, so a later bank
        // is used only when no prefab in the earlier ones fits.
        for (int i = 0; i < Settings.tileBank.Count; i++) {
            List<TilePrefab> possiblePrefabs = new List<TilePrefab>(Settings.tileBank[i].Tiles);
            while (possiblePrefabs.Count > 0) {
                // The cell's blacklist holds prefabs already used there; adding the chosen one
                // means that after a rollback, Expand at this cell picks a different prefab.
                List<TilePrefab> blacklist = newBaseTile.Blacklist;

                TilePrefab newPrefab = possiblePrefabs[tileMapRandom.Next(0, possiblePrefabs.Count)];
                if (IsLegalPlacement(newPrefab, neededConnections, blacklist)) {
                    blacklist.Add(newPrefab);
                    PlaceTile(newPrefab, newBaseTile.pos);
                    FindRoadChains();
                    return;
                }

                possiblePrefabs.Remove(newPrefab);
            }
        }

        // No prefab fits here, so the newest placed tile is undone and its cell is refilled next,
        // with its former prefab blacklisted.
        Debug.Log("placement has failed");
        Rollback();
    }

    /// <summary>
    /// Undoes the newest placement. When the undone tile differs from RecentestPlacedTile, that
    /// earlier cell's blacklist is cleared because it will be refilled from a changed state; the
    /// undone tile keeps its own blacklist, so its next fill uses a new prefab.
    /// </summary>
    private void Rollback() {
        if (TileHistory.Count == 0) return;
        Tile tile = TileHistory[TileHistory.Count - 1];
        if (tile != RecentestPlacedTile) {
            RecentestPlacedTile?.Blacklist.Clear();
            RecentestPlacedTile = tile;
        }
        tile.ResetTile();
        Destroy(tile.Representation.gameObject);

        TileHistory.Remove(tile);
        recentlyRolledBackTile = tile;
        recentlyRolledBack = true;
        FindRoadChains();
    }

    /// <summary>
    /// Off-grid or unoccupied neighbours add no requirement, nor does a neighbour whose prefab has
    /// no connection facing this cell.
    /// </summary>
    private ConnectionSpecification[] GetTileRequirements(Tile baseTile) {
        List<ConnectionSpecification> NeededConnections = new List<ConnectionSpecification>();
        if (baseTile != null)
            foreach (Connection connection in baseTile.Connections) {
                Tile otherTile = GetTileAt(baseTile.pos + connection.direction.GetVector());
                if (otherTile != null && otherTile.Status == TileStatus.Occupied) {
                    Connection possibleConnection = otherTile.Connections.FirstOrDefault(t => t.direction == connection.direction.FlipDirection());
                    if (possibleConnection != null) {
                        NeededConnections.Add(new ConnectionSpecification(possibleConnection.connectionType, connection.direction));
                    }
                }
            }

        return NeededConnections.ToArray();
    }

    /// <summary>
    /// A needed side for which the prefab defines no connection is accepted; only a mismatch on a
    /// side both define rejects. A neighbour needing Road on the left rejects a prefab whose left
    /// connection is another type, but accepts one with no left connection at all.
    /// </summary>
    private bool IsLegalPlacement(TilePrefab prefab, ConnectionSpecification[] neededConnections, List<TilePrefab> Blacklist = null) {
        if (Blacklist != null && Blacklist.Contains(prefab))
            return false;

        if (neededConnections.Length == 0)
            return true;

        bool IsLegal = true;
        foreach (var neededConnection in neededConnections) {
            ConnectionSpecification possibleConnection = prefab.Connections.FirstOrDefault(t => t.direction == neededConnection.direction);
            if (possibleConnection != null) {
                if (possibleConnection.connectionType != neededConnection.connectionType) {
                    IsLegal = false;
                    break;
                }
            }
        }

        return IsLegal;
    }

    private void PlaceTile(TilePrefab prefab, Vector2 pos) {
        // TileSize multiplies component-wise, so cell (2,3) with TileSize (1.5,1) sits at the
        // pivot plus (3,3).
        Vector2 position = (Vector2)mapPivot.position + pos * Settings.TileSize;
        TilePrefab Repr = Instantiate(prefab, position, Quaternion.identity, transform);

        Tile modifiedTile = GetTileAt(pos);
        modifiedTile.Status = TileStatus.Occupied;

        modifiedTile.SetupNeededConnections(prefab);
        modifiedTile.Representation = Repr;

        // Opening neighbours also points the connections between this tile and each placed
        // neighbour at one another, and FindRoadChains and Expand follow those links.
        OpenAllNeigboringTiles(modifiedTile);

        TileHistory.Add(modifiedTile);
    }

    /// <summary>
    /// Unless forced, every sub-tile must land on an existing unoccupied cell whose occupied
    /// neighbours accept its prefab. All sub-tiles are checked before any is placed, so a failed
    /// cluster leaves the grid unchanged. Sub-tiles are checked against tiles already on the map,
    /// not against one another.
    /// </summary>
    private bool PlaceTileCluster(FirstPassTile cluster, Vector2 pos, bool forced = false, List<Vector2> positions = null) {
        Debug.Log("trying to place " + cluster.name + " at origin " + pos.x + "," + pos.y);
        bool canPlace = true;

        if (!forced) {
            foreach (FirstPassSubTile tile in cluster.SubTiles) {
                Tile tileToPlaceAt = GetTileAt(pos + tile.posInTile);
                if (tileToPlaceAt != null) {
                    if (tileToPlaceAt.Status == TileStatus.Occupied) {
                        canPlace = false; //already occupied
                    } else {
                        ConnectionSpecification[] reqs = GetTileRequirements(tileToPlaceAt);
                        Debug.Log(tileToPlaceAt.pos.x + "," + tileToPlaceAt.pos.y + " needs " + reqs.Length);
                        if (!IsLegalPlacement(tile.tilePrefab, reqs)) {
                            canPlace = false;
                        }
                    }
                } else {
                    canPlace = false; //was null
                }
            }
        }

        if (canPlace) {
            Debug.Log("placing");
            foreach (FirstPassSubTile tile in cluster.SubTiles) {
                PlaceTile(tile.tilePrefab, pos + tile.posInTile);
                positions?.Add(pos + tile.posInTile);
            }

            return true;
        } else {
            Debug.Log("could not place");
            return false;
        }
    }

    /// <summary>
    /// Adds a one-cell ring around the grid, from -1 to gridSize on each axis, and fills it with
    /// the same Expand and Rollback loop. Every tile missing from PlayableTiles then becomes
    /// border: all its connections are joined, its playable elements removed and a BorderTileFlag
    /// added. For a 4x3 grid the ring holds 6*5 - 12 = 18 cells.
    /// </summary>
    private System.Collections.IEnumerator GenerateBorder() {
        Vector2 p = Vector2.one;
        for (int x = -1; x < (int)gridSize.x + 1; x++) {
            p.x = x;
            for (int y = -1; y < (int)gridSize.y + 1; y++) {
                p.y = y;
                if (x == -1 || x == gridSize.x || y == -1 || y == gridSize.y) {
                    Tile tile = new Tile(p);
                    Tiles.Add(tile);
                    OpenAllNeigboringTiles(tile);
                }
            }
        }

        yield return FillMapWithTiles();

        foreach (Tile t in Tiles) {
            if (!PlayableTiles.Contains(t)) {
                // This does nothing while IgnoreTileConnectingPass is set, which generationRoutine
                // clears only after this step.
                ForceJoinAllConnections(t);
                t.Representation.RemovePlayableElements();
                t.Representation.gameObject.AddComponent<BorderTileFlag>();
            }
        }
    }

    private void OpenAllNeigboringTiles(Tile tile) {
        OpenNeigboringTile(tile, Direction.Up);
        OpenNeigboringTile(tile, Direction.Down);
        OpenNeigboringTile(tile, Direction.Left);
        OpenNeigboringTile(tile, Direction.Right);
    }

    /// <summary>
    /// A Closed neighbour becomes Open, making it a fill candidate. If the neighbour is occupied,
    /// its facing connection is pointed back at this tile. This tile's connection points at the
    /// neighbour whatever its status. With no neighbour cell, nothing is linked and the connection
    /// keeps its current ConnectedTile.
    /// </summary>
    private void OpenNeigboringTile(Tile baseTile, Direction direction) {
        Tile tile = GetTileAt(baseTile.pos + direction.GetVector());
        if (tile != null) {
            if (tile.Status == TileStatus.Closed)
                tile.Status = TileStatus.Open;

            if (tile.Status == TileStatus.Occupied) {
                Connection possibleConnection = tile.Connections.FirstOrDefault(t => t.direction == direction.FlipDirection());
                if (possibleConnection != null) {
                    possibleConnection.ConnectedTile = baseTile;
                }
            }

            Connection connection = baseTile.Connections.FirstOrDefault(t => t.direction == direction);
            if (connection != null)
                connection.ConnectedTile = tile;
        }
    }
    #endregion

    #region Util
    /// <summary>
    /// Linear search comparing truncated coordinates, so 2.7 matches cell 2; positions outside the
    /// grid return null, which callers treat as no neighbour.
    /// </summary>
    private Tile GetTileAt(Vector2 pos) {
        return Tiles.FirstOrDefault(t => (int)t.pos.x == (int)pos.x && (int)t.pos.y == (int)pos.y);
    }

    /// <summary>
    /// Padding is measured in tile heights and shrinks the rect on all four sides; TileSize (1,1),
    /// a 10x8 grid and paddingInTiles 1 give a rect from the pivot plus (1,1) that is 8 by 6.
    /// </summary>
    public bool IsContainedWithinBorder(Transform tran, float paddingInTiles = 0) {
        float padding = Settings.TileSize.y * paddingInTiles;
        Rect visiblePlayableBounds = new Rect(mapPivot.position.x + padding, mapPivot.position.y + padding, (Settings.TileSize.x * gridSize.x) - (padding * 2), (Settings.TileSize.y * gridSize.y) - (padding * 2));
        return visiblePlayableBounds.Contains(tran.position);
    }
    #endregion
}
