/*
 * Asset holding a sprite sequence and its playback settings for GifPlayer. FrameRate is in frames
 * per second.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Tutorial/Gif")]
public class Gif : ScriptableObject
{
    public bool Loop;
    public float FrameRate;

    public Sprite[] Frames;
}
