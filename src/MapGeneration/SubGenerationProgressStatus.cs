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
            //one not (or no longer) registered has nothing to complete; null is the coordinator's check for none at all
            if (!generators.Remove(generator) && generator != null)
                return;
            if (generators.Count == 0)
            {
                GenerationCompleted?.Invoke();
            }
        }
    }
}
