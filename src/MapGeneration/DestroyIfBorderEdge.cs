/*
 * Removes configured child objects depending on which map border this piece lies on. Callers set
 * the edge flags through the IBorderEdge properties and then call ApplyEdge to act on them. A
 * piece flagged as both edges loses both lists, and forceDestroyRandomEdge lets an inner piece
 * lose one list chosen at random.
 */
using UnityEngine;

namespace MapGeneration
{
    public class DestroyIfBorderEdge : MonoBehaviour, IBorderEdge
    {
        [SerializeField]
        private GameObject[] destroyIfLeftEdge;
        [SerializeField]
        private GameObject[] destroyIfRightEdge;
        [SerializeField]
        private bool forceDestroyRandomEdge;
        private bool isLeftEdge;
        private bool isRightEdge;

        public bool IsLeftEdge { get => isLeftEdge; set => isLeftEdge = value; }
        public bool IsRightEdge { get => isRightEdge; set => isRightEdge = value; }

        public void ApplyEdge()
        {
            if (IsLeftEdge)
            {
                DestroyGameobjects(destroyIfLeftEdge);
            }
            if (IsRightEdge)
            {
                DestroyGameobjects(destroyIfRightEdge);
            }
            // Used only when neither flag is set. A draw of 0 destroys the left list; any other
            // value destroys the right list.
            if (forceDestroyRandomEdge && !IsLeftEdge && !isRightEdge)
            {
                DestroyGameobjects(MapGeneratorRandomInstance.Next(0, 2) == 0 ? destroyIfLeftEdge : destroyIfRightEdge);
            }

        }

        /// <summary>
        /// Skips a null array and null entries. Unity's overloaded null check also treats
        /// already-destroyed objects as null, so repeated calls are harmless.
        /// </summary>
        private void DestroyGameobjects(GameObject[] toDestroy)
        {
            if (toDestroy == null)
            {
                return;
            }

            foreach (GameObject destroyObject in toDestroy)
            {
                if (destroyObject != null)
                {
                    Destroy(destroyObject);
                }
            }
        }
    }
}
