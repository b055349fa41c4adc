/*
 * Plays a Gif's frames on an Image with a coroutine. Playback starts on enable and stops on
 * disable. SetGif sizes the layout from the first frame, shows that frame, and restarts playback
 * if the object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GifPlayer : MonoBehaviour
{
	[SerializeField] private Gif gifToPlay;
	[SerializeField] private Image playArea;

	LayoutElement layoutElement;

	bool playing = false;

	private void OnEnable()
	{
		StartPlaying();
	}

	private void OnDisable()
	{
		StopPlaying();
	}

	private void StartPlaying()
	{
		// Stopping first keeps only one playing coroutine alive.
		StopPlaying();

		// A single-frame gif is not animated; whatever is already on the image stays.
		if (gifToPlay.Frames.Length == 1)
		{
			return;
		}

		playing = true;

		StartCoroutine(PlayingRoutine());
	}


	private void StopPlaying()
	{
		playing = false;
		StopAllCoroutines();
	}

	public void SetGif(Gif gif)
	{
		gifToPlay = gif;

		layoutElement = GetComponent<LayoutElement>();
        var rect = gifToPlay.Frames[0].rect;
        // The preferred height is 23% of the first frame's pixel height, rounded; for example, 400
        // px gives 92.
        layoutElement.preferredHeight = Mathf.RoundToInt(rect.size.y * .23f);

        playArea.sprite = null;
		playArea.sprite = gifToPlay.Frames[0];
		playArea.SetNativeSize();

		if (gameObject.activeInHierarchy)
		{

			StartPlaying();
		}

	}

	IEnumerator PlayingRoutine()
	{
		// Turns frames per second into a delay; 12 gives about 0.083 s. WaitForSecondsRealtime
		// ignores Time.timeScale.
		float frameDelayTime = 1f / gifToPlay.FrameRate;

		int index = 0;

		while (playing)
		{
			playArea.sprite = null;
			playArea.sprite = gifToPlay.Frames[index];

			yield return new WaitForSecondsRealtime(frameDelayTime);

			index++;
			// Without looping, the last frame stays on screen once playback stops.
			if (index >= gifToPlay.Frames.Length)
			{
				if (gifToPlay.Loop)
				{
					index = 0;
				}
				else
				{
					playing = false;
				}
			}
		}
	}
}
