/*
 * Asset holding the map generation sprites: one death zone sprite, one water sprite and a pool of
 * ground sprites.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "mapset", menuName = "Map Set")]
public class MapGenTileSet : ScriptableObject
{
    [SerializeField]
    private Sprite deathzoneSprite;
    [SerializeField]
    private Sprite[] groundSprites;
    [SerializeField]
    private Sprite waterSprite;

    /// <summary>
    /// Each read picks a random ground sprite, so two reads can differ. The array needs at least
    /// one sprite.
    /// </summary>
    public Sprite GroundSprite => groundSprites[Random.Range(0, groundSprites.Length)];
    public Sprite DeathzoneSprite => deathzoneSprite;
    public Sprite WaterSprite => waterSprite;
}
