/*
 * Tile-map settings asset that also serves as a map chunk generator. Generate hands this asset to
 * the TileMapGenerator singleton, sizes its grid from the block array and reports complete when
 * the tile map's own callback runs, which may happen after Generate returns. SupportsRect accepts
 * any section and UndoGeneration does nothing.
 */
using System.Collections.Generic;
using UnityEngine;


namespace MapGeneration
{
    [CreateAssetMenu(fileName = "New Tile Map Gen Setting", menuName = "Generator/Tile Map Gen Setting")]
    public class TileMapGenSetting : ScriptableObject, IMapChunkGenerator
    {
        public ForcedTile[] forcedTiles;
        public FirstPassPackage[] firstPasses;
        public List<TilePrefabGroup> tileBank;
        
        public Vector2 TileSize;
        public float finalScale;

        public bool CanHaveWeatherEffects = true;
        public bool GenerateEdgeTiles = true;

        public BlockType SupportedBlockType => BlockType.space;

        public void Generate(Rect section, int[][] map, System.Action<GeneratorMessage> callback)
        {
            Debug.Log("generating");
            var tileMap = SingletonLookup.Instance.InstanceOfType<TileMapGenerator>();
            
            // Height is the row count and width is the longest row, so ragged rows still fit the
            // grid; an empty map gives 0 by 0.
            var height = map.Length;
            var width = 0;
            for (var i = 0; i < map.Length; i++)
            {
                if (map[i].Length > width) width = map[i].Length;
            }

            tileMap.Settings = this;
            tileMap.SetGridSize(height, width);
            tileMap.Generate(() => callback.Invoke(new GeneratorMessage(GenerationCompletionCode.complete, null)));
        }


        public bool SupportsRect(Rect rect, Vector2 mapDimensions)
        {
            return true;
        }


        public void UndoGeneration(Rect section, int[][] map)
        {
        }
    }
}
