/*
 * Carries a completion code with an optional list of rectangles. The constructor's defaults
 * produce a failed result with no data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MapGeneration
{
    public struct GeneratorMessage
    {
        public GenerationCompletionCode code;
        public List<Rect> data;

        public GeneratorMessage(GenerationCompletionCode code = GenerationCompletionCode.failed, List<Rect> data = null)
        {
            this.code = code;
            this.data = data;
        }
    }
}
