/*
 * Limits how many times the wrapped chunk generator may succeed. Each clone made by
 * InitializeState keeps its own count from parameters["uses"]. Any message whose code is not
 * failed uses one up, and UndoGeneration gives one back. Once none are left, SupportsRect returns
 * false and Generate reports failed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MapGeneration
{
    [CreateAssetMenu(fileName = "New MaxUsesDecorator", menuName = "Generator/MaxUsesDecorator")]
    public class MapChunkGeneratorMaxUsesDecorator : ScriptableObject, IMapChunkGenerator, IGeneratorDecorator
    {
        IMapChunkGenerator decoratedGenerator;

        int maxUses;

        int usesLeft;

        public IMapChunkGenerator InitializeState(IMapChunkGenerator decoratedGenerator, Dictionary<string, object> parameters)
        {
            var newMaxGen = Instantiate(this);
            newMaxGen.decoratedGenerator = decoratedGenerator;
            newMaxGen.maxUses            = (int) parameters["uses"];
            newMaxGen.usesLeft           = (int) parameters["uses"];

            return newMaxGen;
        }

        public BlockType SupportedBlockType => decoratedGenerator.SupportedBlockType;

        public void Generate(Rect section, int[][] map, Action<GeneratorMessage> callback)
        {
            if (!SupportsRect(section, new Vector2(map.Length, map[0].Length)))
            {
                callback(new GeneratorMessage(GenerationCompletionCode.failed, null));
                return;
            }

            // The use is taken when the wrapped generator reports, not when it is started, and
            // only for results that are not failed.
            decoratedGenerator.Generate(section, map, (mes) =>
                                                      {
                                                          if (mes.code != GenerationCompletionCode.failed)
                                                              usesLeft--;
                                                          callback?.Invoke(mes);
                                                      });
        }

        public bool SupportsRect(Rect rect, Vector2 mapDimensions)
        {
            return usesLeft > 0 && decoratedGenerator.SupportsRect(rect, mapDimensions);
        }

        public void UndoGeneration(Rect section, int[][] map)
        {
            // Returns the use taken by an earlier successful Generate before undoing the wrapped
            // generation.
            usesLeft++;
            decoratedGenerator.UndoGeneration(section, map);
        }
    }
}
