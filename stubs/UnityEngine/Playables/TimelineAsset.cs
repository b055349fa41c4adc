// Stand-in for UnityEngine.Timeline.TimelineAsset (the Timeline package): a timeline of a set duration, with no tracks.
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset { }
}
