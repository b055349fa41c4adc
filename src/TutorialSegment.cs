/*
 * Tutorial step text with an accompanying Gif.
 */
using System;

[Serializable]
public struct TutorialSegment {
    public string tutorialText;
    public Gif tutorialGif;
}
