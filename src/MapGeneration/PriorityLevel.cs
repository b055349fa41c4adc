/*
 * Serializable level of map chunk generators tried in order of levels: each configuration names a
 * generator, the decorators wrapped around it (each with its integer setup parameters by key) and its
 * weight (how many times it enters the level's shuffled list).
 */
using System.Collections.Generic;

namespace MapGeneration
{
    [System.Serializable]
    public class PriorityLevel
    {
        public List<GeneratorConfiguration> generatorConfigurations = new List<GeneratorConfiguration>();

        [System.Serializable]
        public class GeneratorConfiguration
        {
            public IMapChunkGenerator generator;
            public List<DecoratorConfiguration> decoratorChain = new List<DecoratorConfiguration>();
            public int weight = 1;
        }

        [System.Serializable]
        public class DecoratorConfiguration
        {
            public IGeneratorDecorator decorator;
            public List<StringIntPair> setupParameters = new List<StringIntPair>();
        }

        [System.Serializable]
        public class StringIntPair
        {
            public string key;
            public int value;
        }
    }
}
