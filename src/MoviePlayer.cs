/*
 * Plays the configured clips in order on a near-plane video player and advances when each clip
 * reaches its end. After the last clip it saves a flag and raises onIntroFinished once. On later
 * runs the saved flag lets any key skip to the next clip.
 */
using System;
using UnityEngine;
using static ZENRIVAN.SaveX.SaveFactory;
using UnityEngine.Events;
using UnityEngine.Video;

public class MoviePlayer : MonoBehaviour
{
    private bool ableToSkip = false;

    public UnityEvent onIntroFinished;

    private bool skipActivated;
    private bool startedLoadingMenu;

    [SerializeField]
    private VideoClipDescription[] videoClips;
    private int videoIndex;

    [SerializeField]
    private VideoPlayer videoPlayer;

    // Start is called before the first frame update
    private void Start()
    {
        int hasViewedIntros = SaveFile.GetInt("HasViewedIntroMovies", 0);
        // Skipping is allowed only after the intros have been watched to the end once.
        ableToSkip = hasViewedIntros == 1;
        startIntros();
    }

    private void startIntros()
    {
        videoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
        videoPlayer.targetCameraAlpha = 0.9999f;
        videoPlayer.isLooping = false;
        videoPlayer.loopPointReached += vp => { clipFinished(); };
        playNextClip();
    }

    private void clipFinished()
    {
        videoPlayer.Stop();
        videoIndex++;
        // Skips after the final clip land here again, and the guard in finishIntro stops the event
        // from firing twice.
        if (videoIndex >= videoClips.Length)
        {
            finishIntro();
            return;
        }

        playNextClip();
    }

    private void playNextClip()
    {
        // Needs a Camera on the video player's object and at least one clip in videoClips.
        videoPlayer.GetComponent<Camera>().backgroundColor = videoClips[videoIndex].backgroundColor;
        videoPlayer.clip = videoClips[videoIndex].videoClip;
        videoPlayer.frame = 0;
        videoPlayer.Play();
    }
    
    private void finishIntro()
    {
        if (startedLoadingMenu) return;
        startedLoadingMenu = true;
        SaveFile.SetInt("HasViewedIntroMovies", 1);
        onIntroFinished?.Invoke();
    }

    [Serializable]
    private class VideoClipDescription
    {
        public VideoClip videoClip;
        public Color backgroundColor;
    }

    private void Update()
    {
        // A key press is treated exactly like the current clip ending.
        if (ableToSkip && Input.anyKeyDown)
        {
            clipFinished();
        }
    }
}
