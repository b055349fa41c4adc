/*
 * Wraps another chunk generator and lets it run only on sections whose width, height or area is
 * greater or less than a threshold. InitializeState clones this asset, stores the wrapped
 * generator in the clone and reads the threshold from parameters["value"]. The clone forwards the
 * block type and undo to the wrapped generator. When SupportsRect is false, Generate reports
 * failed through the callback without calling the wrapped generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace MapGeneration
{
    [CreateAssetMenu(fileName = "New FilterDecorator", menuName = "Generator/FilterDecorator")]
    public class MapChunkGeneratorFilterDecorator : ScriptableObject, IMapChunkGenerator, IGeneratorDecorator
    {
        [Serializable]
        enum ComparisonDimension
        {
            width,
            height,
            area
        }

        [Serializable]
        enum Operation
        {
            greaterThan,
            lessThan,
        }

        [Serializable]
        enum ValueType
        {
            discrete,
            percentageOfMap
        }
        [SerializeField]
        ComparisonDimension comparisonDimension;

        IMapChunkGenerator decoratedGenerator;

        [SerializeField]
        Operation operation;

        /// <summary>
        /// Not serialized, so it is set only on clones made by InitializeState.
        /// </summary>
        int value;

        [SerializeField]
        ValueType valueType;

        public IMapChunkGenerator InitializeState(IMapChunkGenerator decoratedGenerator, Dictionary<string, object> parameters)
        {
            var newFilterDecorator = Instantiate(this);
            newFilterDecorator.decoratedGenerator = decoratedGenerator;
            // The unboxing cast needs a boxed int; a missing key or another type throws.
            newFilterDecorator.value              = (int) parameters["value"];

            return newFilterDecorator;
        }

        public BlockType SupportedBlockType => decoratedGenerator.SupportedBlockType;
        public void Generate(Rect section, int[][] map, Action<GeneratorMessage> callback)
        {
            // Map dimensions are taken as map.Length for x and map[0].Length for y.
            if (!SupportsRect(section, new Vector2(map.Length, map[0].Length)))
            {
                callback(new GeneratorMessage(GenerationCompletionCode.failed, null));
                return;
            }

            decoratedGenerator.Generate(section, map, callback);
        }

        public bool SupportsRect(Rect rect, Vector2 mapDimensions)
        {
            var comparisons = comparisonDimension == ComparisonDimension.width
                ? new[] {rect.width, mapDimensions.x}
                : comparisonDimension == ComparisonDimension.height
                    ? new[] {rect.height, mapDimensions.y}
                    : new[] {rect.width * rect.height, mapDimensions.x * mapDimensions.y};

            // As a percentage, the threshold scales with the map: a map 80 wide with value 30
            // gives 80 * 30 / 100 = 24 in float arithmetic.
            var valueToCheck = valueType == ValueType.discrete ? value : comparisons[1] * value / 100;

            // Both comparisons are strict, so a section exactly at the threshold is rejected. The
            // wrapped generator must also accept the section.
            if (operation == Operation.greaterThan)
                return comparisons[0] > valueToCheck && decoratedGenerator.SupportsRect(rect, mapDimensions);
            return comparisons[0] < valueToCheck && decoratedGenerator.SupportsRect(rect, mapDimensions);
        }

        public void UndoGeneration(Rect section, int[][] map)
        {
            decoratedGenerator.UndoGeneration(section, map);
        }
    }
}
