/*
 * Decorator of a map chunk generator: returns a configured copy of itself that wraps the given generator.
 */
using System.Collections.Generic;

namespace MapGeneration
{
    public interface IGeneratorDecorator
    {
        IMapChunkGenerator InitializeState(IMapChunkGenerator decoratedGenerator, Dictionary<string, object> parameters);
    }
}
