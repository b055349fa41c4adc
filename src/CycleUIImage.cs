/*
 * Cycles an Image through a sprite list, showing the sprite that matches the elapsed game time
 * multiplied by speed.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class CycleUIImage : MonoBehaviour
{
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private Image image;
    [SerializeField] private float speed;

    void Start()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
    }

    void Update()
    {
        // The value wraps into the range from zero up to the number of sprites before it is
        // truncated; for example, with speed 2, three sprites and time 2.6, 5.2 wraps to 2.2 and
        // index 2 is shown.
        var curr = (int)Mathf.Repeat(Time.time * speed, sprites.Length);
        image.sprite = sprites[curr];
    }
}
