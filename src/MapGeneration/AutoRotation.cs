/*
 * Gives the object a random z rotation at Start, in steps of 360 / possibleRotations whole degrees
 * (8 gives 45-degree steps), either added around its forward axis or replacing its local rotation.
 */
using UnityEngine;

namespace MapGeneration
{
    public class AutoRotation : MonoBehaviour
    {
        [SerializeField] private int possibleRotations = 8; //two per 90 degrees.
        [SerializeField] private bool useAditiveRotation = false;

        private void Start()
        {
            if (possibleRotations >= 2)
            {
                int angle = MapGeneratorRandomInstance.Next(0, possibleRotations) * (360 / possibleRotations);

                if (useAditiveRotation)
                    transform.Rotate(transform.forward, angle, Space.World);
                else
                    transform.localRotation = Quaternion.Euler(0, 0, angle);
            }
        }
    }
}
