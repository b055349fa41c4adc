/*
 * Asset holding weighted events and an event probability. AvailableEvents drops events that refuse
 * the map size and repeats each remaining event weight times. Picking uniformly from that result
 * therefore follows the weights.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Events/_Event Progression")]
public class GameEventProgression : ScriptableObject
{
    [SerializeField]
    private float eventProbability;

    [SerializeField]
    private WeightedEvent[] progressionIndependentEvents;

    public float EventProbability => eventProbability;

    public AbstractGameEvent[] AvailableEvents(float currentProgress, int width = 0, int height = 0)
    {
        var validEvents= progressionIndependentEvents.Where(t => 
            t.Event.SupportedByMapSize(new Vector2Int(width,height)));
        // Weights 3 and 1 give a four-entry array with the first event three times. A weight of 0
        // omits the event, and a negative weight makes Enumerable.Repeat throw.
        return validEvents.SelectMany(c => Enumerable.Repeat(c.Event, c.weight)).ToArray();
    }

    [System.Serializable]
    public struct WaveProgressionDefinition
    {
        public float StartProgress;
        public float EndProgress;
        public WeightedEvent[] AvailableEvents;
    }

    [System.Serializable]
    public struct WeightedEvent
    {
        public AbstractGameEvent Event;
        public int weight;
    }
}
