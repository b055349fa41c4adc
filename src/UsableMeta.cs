/*
 * Usable display data: name, inactive and active sprites, description and id.
 */
using System;
using UnityEngine;

[Serializable]
public struct UsableMeta {
    public string name;
    public Sprite inactiveSprite;
    public Sprite activeSprite;
    public string description;
    public string id;
}
