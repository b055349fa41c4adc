/*
 * Randomly mirrors the object at Start by negating its local x and/or y scale. Each flippable axis
 * uses its own draw from the map generator's random source, and an axis that is not flippable is
 * never flipped.
 */
using UnityEngine;

namespace MapGeneration
{
    public class AutoScale : MonoBehaviour
    {

        [SerializeField] private bool flippableX = true;
        [SerializeField] private bool flippableY = true;

        private void Start()
        {
            int flipX = flippableX ? MapGeneratorRandomInstance.Next(0, 2) : 0;
            int flipY = flippableY ? MapGeneratorRandomInstance.Next(0, 2) : 0;

            var scale = transform.localScale;
            if (flipX == 1)
                scale.x = scale.x * -1;
            if (flipY == 1)
                scale.y = scale.y * -1;
            
            transform.localScale = scale;
        }
    }
}
