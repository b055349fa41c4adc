// Stand-in for the Splatter System asset's SplatterSettings: how many branches a splatter has and how many children
// each branch has, on average.
using System;

namespace SplatterSystem
{
    [Serializable]
    public class SplatterSettings
    {
        public float numBranchesMean = 3f;
        public float branchChildrenMean = 2f;
    }
}
