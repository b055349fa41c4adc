/*
 * On Start, asks MusicPlayer to play a random song from the list with the configured pitch, radio
 * transition and from-start option. Does nothing if the list is null or empty.
 */
using System.Collections.Generic;
using ZENRIVAN.Sound;
using UnityEngine;

public class SetSong : MonoBehaviour
{
	[SerializeField]
	private float startingPitch = 1f;

	[SerializeField]
	private bool forceSongFromStart;

	[SerializeField]
	private bool useRadioTransition = true;

	[SerializeField]
	private List<AudioClip> songs = null;

	private void Start()
	{
		if (this.songs == null)
		{
			return;
		}
		if (this.songs.Count == 0)
		{
			return;
		}
		GameObjectSingleton<MusicPlayer>.Instance.SetRandomSong(this.songs, this.startingPitch, this.useRadioTransition, this.forceSongFromStart);
	}
}
