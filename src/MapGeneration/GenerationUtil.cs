/*
 * Shared constants and helpers for grid maps stored as jagged arrays indexed [x][y]. They cover
 * the factor between map units and Unity units, building an array filled with one block type,
 * copying a sub-array into a larger map, and rendering a map to a texture for inspection. Each
 * helper reads the height from column 0, so columns are assumed to share one length.
 */
using System;
using UnityEngine;

namespace MapGeneration
{
    public static class GenerationUtil
    {
        /// <summary>
        /// One map unit equals 2.56 Unity units; for example, 10 map units become 25.6 Unity units.
        /// </summary>
        public static readonly float MapUnitsToUnityUnits = 2.56f;
        public static readonly float UnityUnitsToMapUnits = 1f / MapUnitsToUnityUnits;
        public static readonly string constructionColliderName = "Construction Collider";

        /// <summary>
        /// Texture width is map.Length and height is map[0].Length, so an empty map throws. Cell
        /// values map to colours: 1 is black, 2 is green, 0 is red, and any other value is white.
        /// </summary>
        public static Texture2D writeMapToTexture(int[][] map)
        {
            int height = map[0].Length;
            Texture2D texture2D = new Texture2D(map.Length, height);

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < map.Length; x++)
                {
                    Color color = Color.white;
                    switch (map[x][y])
                    {
                        case 1:
                            color = Color.black;
                            break;
                        case 2:
                            color = Color.green;
                            break;
                        case 0:
                            color = Color.red;
                            break;
                    }
                    texture2D.SetPixel(x, y, color);
                }
            }
            // Point filtering keeps each cell a sharp square when the texture is scaled up.
            texture2D.filterMode = FilterMode.Point;
            return texture2D;
        }

        /// <summary>
        /// Every cell starts as the integer value of the given BlockType, which defaults to space.
        /// </summary>
        public static int[][] initializeBlockArray(int width, int height, BlockType type = BlockType.space)
        {
            int[][] field = new int[width][];
            for (int i = 0; i < field.Length; i++)
            {
                field[i] = new int[height];
                for (int j = 0; j < field[i].Length; j++)
                {
                    field[i][j] = (int)type;
                }
            }
            return field;
        }

        /// <summary>
        /// Copies subMap into wholeMap with its corner at section.x, section.y. Both checks below
        /// throw before any cell is written.
        /// </summary>
        public static void drawSectionOnMap(Rect section, int[][] subMap, int[][] wholeMap)
        {
            // The last covered index is x + width − 1. For example, x = 2 and width = 3 covers
            // 2..4, so wholeMap needs at least 5 columns.
            if (section.x < 0 ||
               (section.x + section.width) - 1 >= wholeMap.Length ||
                section.y < 0 ||
               (section.y + section.height) - 1 >= wholeMap[0].Length)
            {
                throw new IndexOutOfRangeException($"Rect passt nicht in Ziel-Array.");
            }
            // The source array must match the rectangle exactly in both dimensions.
            if (subMap.Length != section.width || subMap[0].Length != section.height)
            {
                throw new IndexOutOfRangeException($"Quell-Array passt nicht zum Rechteck.");
            }

            for (int xMod = 0; xMod < section.width; xMod++)
            {
                for (int yMod = 0; yMod < section.height; yMod++)
                {
                    // Section coordinates are floats and are truncated to int for indexing.
                    wholeMap[(int)section.x + xMod][(int)section.y + yMod] = subMap[xMod][yMod];
                }
            }
        }
    }
}
