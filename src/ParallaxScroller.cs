/*
 * Scrolls an endless strip made of the base object and one copy, moving both along one axis every
 * frame and wrapping any tile that passes a bound. Start measures the scaled size, picks the
 * direction, and places the copy one length ahead. Update then moves and wraps the tiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxScroller : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private RectTransform baseScrollObject;
    /// <summary>
    /// MAIN OBJECT DIMENSIONS ARE THE SAME AS THE SCALED VALUES!!!
    /// </summary>
    List<RectTransform> scrollObjects = new List<RectTransform>();
    private float objectWidth, objectHeight;

    private Vector3 pivotPosition;
    private Vector3 direction;

    [SerializeField] bool xAxis = true;
    [SerializeField] private bool positive = false;

    void Start()
    {
        pivotPosition = transform.position;
        var sizeDelta = baseScrollObject.sizeDelta;
        var objectScale = baseScrollObject.localScale;
        // Scaled size: for example, a sizeDelta width of 800 at scale 1.5 gives 1200.
        objectWidth = sizeDelta.x * objectScale.x;
        objectHeight = sizeDelta.y * objectScale.y;
        if (xAxis)
        {
            direction = positive ? Vector3.right : Vector3.left;
        }
        else
        {
            direction = positive ? Vector3.up : Vector3.down;
        }
        scrollObjects.Clear();
        scrollObjects.Add(baseScrollObject);
        // Placing the copy one full length along the travel direction puts the two tiles edge to
        // edge.
        var offset = direction * (xAxis ? objectWidth : objectHeight);
        var scrollObject = Instantiate(baseScrollObject, baseScrollObject.position + offset, Quaternion.identity, baseScrollObject.parent);
        scrollObjects.Add(scrollObject);
    }

    void Update()
    {
        for (int i = 0; i < scrollObjects.Count; i++)
        {
            scrollObjects[i].Translate(speed * Time.deltaTime * direction);
            if (xAxis)
            {
                // Bounds are measured from this component's start position, not from the tile's
                // own position.
                if (scrollObjects[i].position.x > pivotPosition.x + objectWidth && positive)
                {
                    // Moving back twice the length puts the tile behind the other one. With a
                    // width of 1200 and a pivot x of 0, a tile reaching 1201 jumps to about -1199.
                    scrollObjects[i].Translate(-1 * objectWidth * 2 * direction);
                }
                else if (scrollObjects[i].position.x < pivotPosition.x - objectWidth && !positive)
                {
                    scrollObjects[i].Translate(-1 * objectWidth * 2 * direction);
                }
            }
            else
            {
                if (scrollObjects[i].position.y > pivotPosition.y + objectHeight && positive)
                {
                    scrollObjects[i].Translate(-1 * objectHeight * 2 * direction);
                }
                else if (scrollObjects[i].position.y < pivotPosition.y - objectHeight && !positive)
                {
                    scrollObjects[i].Translate(-1 * objectHeight * 2 * direction);
                }
            }
        }
    }
}
