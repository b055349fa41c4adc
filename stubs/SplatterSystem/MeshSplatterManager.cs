// Stand-in for the Splatter System asset's MeshSplatterManager: a component that spawns blood splatters as meshes.
// Here it holds the settings the game sets and counts what it is asked to spawn, drawing nothing.
using UnityEngine;

namespace SplatterSystem
{
    public class MeshSplatterManager : MonoBehaviour
    {
        public SplatterSettings defaultSettings = new SplatterSettings();

        /// <summary>How many splatters were spawned, and the last one's position, direction and color.</summary>
        public int SpawnedCount { get; private set; }
        public Vector3 LastPosition { get; private set; }
        public Vector3 LastDirection { get; private set; }
        public Color LastColor { get; private set; }

        public void Spawn(Vector3 position, Color color) => Spawn(position, Vector3.zero, color);

        public void Spawn(Vector3 position, Vector3 direction, Color color)
        {
            SpawnedCount++;
            LastPosition = position;
            LastDirection = direction;
            LastColor = color;
        }
    }
}
