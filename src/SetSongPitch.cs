/*
 * On Start, applies the configured pitch to whatever song MusicPlayer is currently playing.
 */
using ZENRIVAN.Sound;
using UnityEngine;

public class SetSongPitch : MonoBehaviour
{
	[SerializeField]
	private float pitch = 1f;

	private void Start()
	{
		MusicPlayer musicPlayer = GameObjectSingleton<MusicPlayer>.Instance;
		musicPlayer.SetPitch(musicPlayer.CurrentSong, this.pitch, 0.25f);
	}
}
