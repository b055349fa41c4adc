using System.Collections.Generic;


namespace MapGeneration
{
    internal static class SubGenerationProgressStatus
    {
        private static readonly List<ISubSectionGenerator> generators = new List<ISubSectionGenerator>();
        
        public static event System.Action GenerationCompleted;

        public static void Register(ISubSectionGenerator generator)
        {
            generators.Add(generator);
        }


        public static void Unregister(ISubSectionGenerator generator)
        {
            generators.Remove(generator);
            if (generators.Count == 0)
            {
                GenerationCompleted?.Invoke();
            }
        }
    }
}
