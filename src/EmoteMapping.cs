/*
 * Links an emote key to a single sprite and a sprite sequence.
 */
using System;
using UnityEngine;

[Serializable]
public struct EmoteMapping {
    public Emote emoteKey;
    public Sprite sprite;
    public Sprite[] sprites;
}
