/*
 * Tutorial screen with a UnityEvent and a speech bubble.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public struct TutorialScreenEvent {
    public GameObject tutorialScreen;
    public UnityEvent UnityEvent;
    public SpeechBubble SpeechBubble;
}
