/*
 * Generator of a section of the map's block array; reports through the callback whether it completed,
 * failed or divided the section.
 */
using System;
using UnityEngine;

namespace MapGeneration
{
    public interface IMapChunkGenerator
    {
        BlockType SupportedBlockType { get; }

        void Generate(Rect section, int[][] map, Action<GeneratorMessage> callback);

        bool SupportsRect(Rect rect, Vector2 mapDimensions);

        void UndoGeneration(Rect section, int[][] map);
    }
}
