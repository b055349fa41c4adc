/*
 * Serializable emote identifiers, from Happy (0) through Apple.
 */
using System;

[Serializable]
public enum Emote {
    Happy,
    Sad,
    Angry,
    Shocked,
    Bored,
    Rip,
    Apple
}
